/*
 * Plays one top-message slot. StartAnim shows the slot, marks it busy, sets the text and restarts
 * a position tween, while EndAnim hides the slot and frees it. BattleUITopMessage reads isAnim
 * through GetIsAnim to choose an idle slot.
 */
using UnityEngine;
using UnityEngine.UI;
using uTools;

namespace Ralvizo
{
    public class BattleUITopMessagePrefab : MonoBehaviour
    {
        [SerializeField]
        private Text textMessage;

        [SerializeField]
        private uTweenPosition tweenPosition;

        // アニメーションしているか
        private bool isAnim;


        /// <summary>
        /// アニメ再生
        /// </summary>
        /// <param name="strMessage"> メッセージ </param>
        public void StartAnim(string strMessage)
        {
            gameObject.SetActive(true);
            isAnim = true;
            textMessage.text = strMessage;
            tweenPosition.ResetBegin();
            tweenPosition.Play(PlayDirection.Forward);
        }

        /// <summary>
        /// アニメ終わり
        /// </summary>
        public void EndAnim()
        {
            gameObject.SetActive(false);
            // isAnim is cleared only here, so a slot stays busy until EndAnim runs.
            isAnim = false;
        }

        public bool GetIsAnim()
        {
            return isAnim;
        }
    }
}
