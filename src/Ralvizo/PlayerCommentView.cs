/*
 * Shows the saved player comment in a label and asks the controller to open the comment edit popup
 * when tapped.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Ralvizo
{
    public class PlayerCommentView : BasePlayerInfoView
    {
        /// <summary>
        /// View →　コントローラー
        ///  ・プレイヤーポップアップコメント
        /// </summary>
        // ---------- Cient to Controller ---------
        public void OnClickOpenPopUpButton()
        {
            // The controller refreshes the popup's model before showing it.
            controller.OpenPopUpPlayerComment();
        }

        public Text TextPlayerComment;

        public void SetUI(string comment)
        {
            // The comment is assigned as-is, without localization.
            TextPlayerComment.text = comment;
        }
    }
}
