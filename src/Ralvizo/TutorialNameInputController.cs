/*
 * Drives the tutorial name entry. The random button fills the field with a server-made name, and
 * the decide button shows the typed name in a confirmation popup, ignoring an empty field. The
 * popup's OK sends the field's current text to the server, then raises OnClose and destroys this
 * object.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Ralvizo
{
    /// <summary>
    /// チュートリアルの名前入力. 決定で確認ポップアップ (TutorialNameInputPopupView) を出し、
    /// その OK で名前をサーバに登録してから閉じる.
    /// </summary>
    public class TutorialNameInputController : MonoBehaviour
    {
        public InputField nameInputField;

        /// <summary>確認ポップアップの中身.</summary>
        public GameObject confirmPopupInner;

        /// <summary>名前の登録が終わって閉じた時.</summary>
        public event Action OnClose;

        /// <summary>
        /// おまかせ: サーバが付けた名前を入力欄に入れる.
        /// </summary>
        public void OnClickRandomButton()
        {
            PlayerService.GetUserRandomNameUpdate(res =>
            {
                nameInputField.text = res.userDataRecord.name;
            });
        }

        /// <summary>
        /// 決定: 確認ポップアップを出す.
        /// </summary>
        public void OnClickDecideButton()
        {
            if (string.IsNullOrEmpty(nameInputField.text))
            {
                return;
            }
            confirmPopupInner.GetComponent<TutorialNameInputPopupView>().SetUI(nameInputField.text);
            RalvizoSingletonMonoBehaviour<PopupManager>.Instance.MakePopup(null, confirmPopupInner, PopupManager.EnumTitle.Off);
        }

        /// <summary>
        /// 確認ポップアップの OK: 名前を登録して閉じる. 登録できなかった理由はエラーポップアップで出る.
        /// </summary>
        public void OnClickConfirmOKButton()
        {
            // The field is read again here, not the name shown in the popup. The error action is
            // empty, so a failed update raises nothing and this object stays.
            PlayerService.UpdateUserName(nameInputField.text, res =>
            {
                if (OnClose != null) OnClose();
                // OnClose runs before the destroy, so its handlers still see this object.
                Destroy(gameObject);
            }, error => { });
        }
    }
}
