/*
 * Plays the battle-end sound and animation, and when EndAnim is called it picks the next step from
 * the rule and result. In a team battle with a winner it starts the team win or team lose
 * direction, depending on whether the winner is the local player's team. A team draw and every
 * non-team rule take the same path: BattleController is told the animation ended, this object is
 * hidden and the wait contact is shown.
 */
using Lorroren.Common;
using UnityEngine;

namespace Ralvizo
{
    public class BattleDirectionGameEnd : MonoBehaviour
    {
        /// <summary>
        /// Legacy Animation component started by StartAnim.
        /// </summary>
        [SerializeField] private Animation anim;

        public void StartAnim()
        {
            SingletonMonoBehaviour<SoundManager>.Instance.Play(Sound.Battle.Se_Battle_End);
            gameObject.SetActive(true);
            anim.Play();
        }

        public void EndAnim()
        {
            //チームバトルなら
            if (BattleDataEntity.Rule.IsTeamBattleRule())
            {
                //引き分けなら
                if (PhotonSingletonMonoBehaviour<PlayerController>.Instance.MyPlayer.TeamPoint.WinTeamId == 0)
                {
                    //普通に終了させる
                    PhotonSingletonMonoBehaviour<BattleController>.Instance.OnEndAnimation();
                    // A WinTeamId of 0 lands here, so a team draw ends exactly like a survive
                    // battle.
                    gameObject.SetActive(false);
                    // The object is hidden only on the draw and survive paths; on a win or loss it
                    // stays active while the team result direction starts.
                    RalvizoSingletonMonoBehaviour<BattleDirection>.Instance.SetActiveWaitContect(true);
                }
                //自チームが勝利したなら
                else if (PhotonSingletonMonoBehaviour<PlayerController>.Instance.MyPlayer.TeamPoint.WinTeamId ==
                         PhotonSingletonMonoBehaviour<PlayerController>.Instance.MyPlayer.TeamId)
                {
                    RalvizoSingletonMonoBehaviour<BattleDirection>.Instance.PlayStartTeamWin();
                }
                else //相手チームが勝利したなら
                {
                    RalvizoSingletonMonoBehaviour<BattleDirection>.Instance.PlayStartTeamLose();
                }
            }
            else //サバイブバトルなら
            {
                PhotonSingletonMonoBehaviour<BattleController>.Instance.OnEndAnimation();
                gameObject.SetActive(false);
                RalvizoSingletonMonoBehaviour<BattleDirection>.Instance.SetActiveWaitContect(true);
            }
        }
    }
}
