using UnityEngine;

namespace Ralvizo
{
    /// <summary>
    /// Plays the hit effect where two units touch; its size follows the knockback strength.
    /// </summary>
    public class EffectUnitContact : RalvizoSingletonMonoBehaviour<EffectUnitContact>
    {
        /// <summary>
        /// Same thresholds as Unit.SetUnitContactEff: squared speed against the rising list in
        /// DataEntity; at or above the last one no effect plays.
        /// </summary>
        public void CharaContactEff(Vector2 velocity, Vector2 contactPoint)
        {
            float power = velocity.sqrMagnitude;
            var thresholds = RalvizoSingletonMonoBehaviour<DataEntity>.Instance.fListCharaContactEffViewPower;
            if (power < thresholds[0])
            {
                PhotonSingletonMonoBehaviour<EffectController<EffectUnitContact1>>.Instance.PlaySetPosition(contactPoint, false);
            }
            else if (power < thresholds[1])
            {
                PhotonSingletonMonoBehaviour<EffectController<EffectUnitContact2>>.Instance.PlaySetPosition(contactPoint, false);
            }
            else if (power < thresholds[2])
            {
                PhotonSingletonMonoBehaviour<EffectController<EffectUnitContact3>>.Instance.PlaySetPosition(contactPoint, false);
            }
        }
    }
}
