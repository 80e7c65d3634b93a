/*
 * Confirmation popup that shows the chosen name in a confirmation message.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Ralvizo
{
    /// <summary>
    /// 確認ポップアップ。
    /// </summary>
    public class TutorialNameInputPopupView : MonoBehaviour
    {
        /// <summary>
        /// 名前表示用。
        /// </summary>
        public Text textName;

        /// <summary>
        /// 名前設定。
        /// </summary>
        public void SetUI(string textName)
        {
            // The parameter hides the field, which is reached through this. The name is wrapped in
            // a yellow rich-text color tag.
            this.textName.text = "<color=yellow>" + textName + "</color> に決定します。\nよろしいですか？";
        }

        /// <summary>
        /// クリックで呼び出し。
        /// </summary>
        public void OnClickOKButton()
        {
            ValbeTec.StaticUnityLoggerT<Debug>.Log("次へ");
        }
    }
}
