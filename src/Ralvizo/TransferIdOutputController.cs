/*
 * Displays a transfer ID passed in through Show's parameter array and lets the player copy it,
 * send it by mail or open a reissue popup. Show registers PopUpInner with the popup manager and
 * writes the caption and the ID text. The copy and mail handlers read the ID back from that text,
 * so they act on whatever Show last wrote. BackPage closes the topmost active popup before it
 * leaves for the menu scene.
 */
using UnityEngine;
using System.Linq;
using UnityEngine.UI;
using Lorroren.Common;
using Lorroren.Http;
using Ralvizo;
using Lorroren.NativeInterfaces;

namespace Ralvizo
{
    /// <summary>
    /// Shows an issued transfer ID and offers copy, mail and reissue actions.
    /// </summary>
    public class TransferIdOutputController : PageRoot
    {
        public Text TransferId;

        public GameObject PopUpInner;
        public GameObject PopupReIssue;
        public GameObject PopupTransferIdCopyConfirm;
        public Text contentText;

        private string password;

        #region Life Cycle functions

        public override void Show(object[] parameters = null)
        {
            base.Show();
            RalvizoSingletonMonoBehaviour<PopupManager>.Instance.SetObjInner(PopUpInner);

            // Expects parameters as { bool isNewlyIssued, transferId }. With null parameters the
            // texts keep whatever they held before.
            if (parameters != null)
            {
                // An empty array makes FirstOrDefault return null, and this unboxing cast then
                // throws. A non-bool first element also throws.
                if ((bool)parameters.FirstOrDefault() == true)
                {
                    contentText.text = "引き継ぎIDを発行しました";
                }
                else
                {
                    contentText.text = "発行している引き継ぎIDです";
                }

                // Assumes a second element is present; an array holding only the flag would throw
                // here.
                TransferId.text = parameters[1].ToString();
            }
        }

        #endregion


        #region Component onClickEvent

        public void OnClickTransferIdCopyButton()
        {
            // The copied text is the displayed ID, so it is empty or stale if Show never received
            // parameters.
            NativeUtilitiesPluginInterface.SetClipBoard(TransferId.text);
            RalvizoSingletonMonoBehaviour<PopupManager>.Instance.MakePopup(null, PopupTransferIdCopyConfirm);
        }

        public void OnClickTransferIdMailButton()
        {
            // The recipient is left empty so the player chooses the address in the mail app.
            string to = string.Empty;
            string subject = "[重要]クラッシュファイト引き継ぎID";
            // Only the ID is filled in. The password line stays blank for the player to type,
            // because nothing here holds the password text.
            string body = "クラッシュファイトの引き継ぎIDとパスワードです\n"
                        + "本メールをご自分のメールアドレスに送信し、保存してください。\n"
                        + "---\n"
                        + "引き継ぎID：" + TransferId.text + "\n"
                        + "パスワード：\n"
                        + "※設定したパスワードを入力して送信してください。\n"
                        + "---\n";
            Mail.OpenMailer(to,subject,body);
        }

        public void OnClickReIsuueButton()
        {
            RalvizoSingletonMonoBehaviour<PopupManager>.Instance.MakePopup(null, PopupReIssue);
        }

        #endregion

        public override void BackPage()
        {
            // While any app error popup exists, the back action does nothing at all.
            if (GameObject.FindObjectsOfType<AppErrorPopupController>().Length > 0)
            {
                return;
            }

            // Counting down from the newest entry closes at most one popup per press and skips
            // inactive ones. For example, with three entries where only the first is active, the
            // loop checks the third and second entries, then closes the first.
            for (int i = RalvizoSingletonMonoBehaviour<PopupManager>.Instance.objListViewingPopup.Count; i > 0; i--)
            {
                if (RalvizoSingletonMonoBehaviour<PopupManager>.Instance.objListViewingPopup[i - 1].GetComponent<PopupInner>().isActiveAndEnabled)
                {
                    RalvizoSingletonMonoBehaviour<PopupManager>.Instance.objListViewingPopup[i - 1].GetComponent<PopupInner>().ClosePopup();
                    return;
                }
            }

            Lorroren.Common.SingletonMonoBehaviour<SoundManager>.Instance.Play(Sound.Main.Se_Ui_Decide);
            // Back leads to the menu scene behind a full-screen loading effect.
            SingletonGameObjectComponent<PageSwitcher>.Instance.SwitchPage(CommonConst.GENERAL_PAGE_PATH + "MenuScene", "MenuTopPage", null, LoadingWindow.LoadEffectType.FullScreenLoading);
        }

    }
}
