/*
 * Plays the battle-start sound and shows and plays the animation; EndAnim hides the object first
 * and then tells BattleController that the start animation has finished.
 */
using Lorroren.Common;
using UnityEngine;

namespace Ralvizo
{
    public class BattleDirectionGameStart : MonoBehaviour
    {
        [SerializeField] private Animation anim;

        public void StartAnim()
        {
            SingletonMonoBehaviour<SoundManager>.Instance.Play(Sound.Battle.Se_Battle_Start);

            gameObject.SetActive(true);
            anim.Play();
        }

        public void EndAnim()
        {
            gameObject.SetActive(false);

            PhotonSingletonMonoBehaviour<BattleController>.Instance.OnEndBattleStartAnimation();
        }
    }
}
