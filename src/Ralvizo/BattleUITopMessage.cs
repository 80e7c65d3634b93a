/*
 * Formats kill, self-destruct and plain messages as rich text with a colour tag. Each message goes
 * to the first idle BattleUITopMessagePrefab in arrayMessage. The colour strings come from the
 * inspector and are inserted after a # in the tag.
 */
using UnityEngine;
using UnityEngine.UI;
using uTools;

namespace Ralvizo
{
    public class BattleUITopMessage : MonoBehaviour
    {
        [SerializeField]
        private BattleUITopMessagePrefab[] arrayMessage;

        [SerializeField]
        private string strColorMyTeam;

        [SerializeField]
        private string strColorEnemyTeam;

        [SerializeField]
        private string strColorNormal;

        private int icount = 0;


        public void StartAnim(string strMessage)
        {
            // Slots are tried in array order. If every slot is still animating, the message is
            // dropped.
            for (int i = 0, iLenght = arrayMessage.Length; i < iLenght; ++i)
            {
                // アニメしていないやつが来たら
                if (!arrayMessage[i].GetIsAnim())
                {
                    arrayMessage[i].StartAnim(strMessage);

                    // 一つだけあればいい
                    break;
                }
            }
        }

        public void test()
        {
            icount++;
            // icount alternates the team flag: odd counts colour the attacker as the player's
            // team, and even counts colour it as the enemy.
            SetUIMessagePlayerKill("tarou", "hanako", (icount % 2) == 1);
        }

        /// <summary>
        /// プレイヤーを倒した時
        /// </summary>
        /// <param name="strAttakerName"> 攻撃者名 </param>
        /// <param name="strDefenderName"> 防御者名</param>
        public void SetUIMessagePlayerKill(string strAttakerName, string strDefenderName, bool isAttackerMyTeam)
        {
            // The colour depends only on the attacker's team. Names are inserted as-is into the
            // markup.
            string strMessage = 
                "<color=#" + (isAttackerMyTeam ? strColorMyTeam : strColorEnemyTeam) + ">" 
                + strAttakerName + "が" + strDefenderName + "を倒した！</color>";

            StartAnim(strMessage);
        }

        /// <summary>
        /// 自滅した時
        /// </summary>
        /// <param name="strPlayerName"> プレイヤー名 </param>
        public void SetUIMessageSuicide(string strPlayerName)
        {
            string strMessage =
                "<color=#" + strColorNormal + ">"
                + strPlayerName + "が自滅！</color>";

            StartAnim(strMessage);
        }

        /// <summary>
        /// 通常メッセージ
        /// </summary>
        /// <param name="strMessage"> メッセージ </param>
        public void SetUIMessageNormal(string strMessage)
        {
            strMessage = "<color=#" + strColorNormal + ">"
                            + strMessage
                            + "</color>";

            StartAnim(strMessage);
        }
    }
}
