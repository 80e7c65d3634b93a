using UnityEngine;

namespace Ralvizo
{
    /// <summary>
    /// Plays the jump foot effect of a unit's element on every client (called through RPC).
    /// </summary>
    public class EffectUnitJumpFootController : PhotonSingletonMonoBehaviour<EffectUnitJumpFootController>
    {
        /// <summary>
        /// An element not listed uses the fire effect, as MakeUnit does when it fills the pools.
        /// </summary>
        [PunRPC]
        public void SetActiveJumpFootEff(int element, Vector3 v3Pos, bool isOutView)
        {
            switch (element)
            {
                case (int)ElementType.Water:
                    PhotonSingletonMonoBehaviour<EffectController<EffectUnitJumpFootWater>>.Instance.PlaySetPosition(v3Pos, isOutView);
                    break;
                case (int)ElementType.Wind:
                    PhotonSingletonMonoBehaviour<EffectController<EffectUnitJumpFootWind>>.Instance.PlaySetPosition(v3Pos, isOutView);
                    break;
                case (int)ElementType.Light:
                    PhotonSingletonMonoBehaviour<EffectController<EffectUnitJumpFootLight>>.Instance.PlaySetPosition(v3Pos, isOutView);
                    break;
                case (int)ElementType.Dark:
                    PhotonSingletonMonoBehaviour<EffectController<EffectUnitJumpFootDark>>.Instance.PlaySetPosition(v3Pos, isOutView);
                    break;
                default:
                    PhotonSingletonMonoBehaviour<EffectController<EffectUnitJumpFootFire>>.Instance.PlaySetPosition(v3Pos, isOutView);
                    break;
            }
        }
    }
}
