/*
 * Drives the comment edit popup. SetUI preloads the saved comment, and OnChangePlayerComment
 * rewrites input through EmojiLogic as the user types. OnClickPlayerCommentOKButton either opens
 * the emoji caution popup or sends the text to the controller through UpdatePlayerComment. The
 * controller uploads it and refreshes both comment models.
 */
using UnityEngine;
using UnityEngine.UI;


namespace Ralvizo
{
    public class PlayerCommentPopupView : BasePlayerInfoView
    {
        /// <summary>
        /// View →　コントローラー
        /// Controllerに送る項目
        ///    ・プレイヤーコメント変更
        /// </summary>
        // ---------- Cient to Controller ---------

        // ポップアップOKボタン
        public void OnClickPlayerCommentOKButton()
        {
            // The text is captured once here, so later checks use this value even if the field is
            // rewritten below.
            string comment = InputFieldPlayerComment.GetComponent<InputField>().text;
            if(string.IsNullOrEmpty(comment))
            {
                // An empty entry is replaced with the placeholder's current text. SetUI clears the
                // placeholder when a saved comment exists, so the field can end up blank.
                InputFieldPlayerComment.GetComponent<InputField>().text = TextPlaceholder.text;
            }

            // Stops the flow when EmojiLogic reports emoji in the entered text; the caution popup
            // is opened instead of sending.
            if(EmojiLogic.IsChangedEmoji(comment))
            {
                // 絵文字があらためて設置されていた場合
                controller.OpenPopUpCommentEmojiCaution();
                return;
            }
            UpdatePlayerComment();
        }

        // プレイヤーコメントアップデート
        public void UpdatePlayerComment()
        {
            // Passes the InputField's displayed Text component, so the controller reads whatever
            // that label currently shows.
            controller.OnClickPlayerCommentButton(InputFieldPlayerComment.GetComponent<InputField>().textComponent);
        }


        /////////////////
        // ポップアップView
        ////////////////

        public Text TextTitle; // ポップアップタイトル名
        /// <summary>
        /// Popup decoration; not touched by this class.
        /// </summary>
        public Image ImageEditIcon; // 編集フィールドアイコン

        public Text TextPlaceholder; // コメントプレイスホルダー
        /// <summary>
        /// Must carry an InputField component, since every access here goes through
        /// GetComponent&lt;InputField&gt;().
        /// </summary>
        public GameObject InputFieldPlayerComment; // プレイヤーコメント入力フィールド

        // On状態設定
        public void SetUI(string comment)
        {
            // With no saved comment, the placeholder is left as set in the scene, and the field is
            // not changed.
            if (string.IsNullOrEmpty(comment))
            {
                return;
            }

            // Clearing the placeholder stops it from showing behind a prefilled comment.
            TextPlaceholder.text = string.Empty;
            InputFieldPlayerComment.GetComponent<InputField>().text = comment;
        }

        #region コメント変更
        // 施策上　コメント変更で絵文字を使用禁止
        // 入力した場合に入力された文字を置き換える処理
        public void OnChangePlayerComment()
        {
            string comment = InputFieldPlayerComment.GetComponent<InputField>().text;
            // Writes the converted text back into the field, passing
            // CommonConst.PLAYER_COMMENT_MAX_TEXT and "*" to EmojiLogic.Convert.
            InputFieldPlayerComment.GetComponent<InputField>().text = EmojiLogic.Convert(comment, CommonConst.PLAYER_COMMENT_MAX_TEXT, "*");         
        }
        #endregion
    }
}
