/*
 * Sets the confirmation text from two flags, choosing a friend or user label and an invite or
 * remove verb, joined into one fixed Japanese sentence.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Ralvizo
{
    public class ChatGroupAddDeleteConfirm : MonoBehaviour
    {
        public Text textComment;

        public void SetUI(bool isFriend, bool isInvite)
        {
            var targetUserKind = isFriend ? "フレンド" : "ユーザー";
            var addOrDelete = isInvite ? "招待" : "削除";
            textComment.text = targetUserKind + "をグループへ" + addOrDelete + "しました。";
        }
    }
}
