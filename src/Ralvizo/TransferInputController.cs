/*
 * Runs the page where a player enters a transfer ID and password to move existing data onto this
 * device. Show logs in through LoginManager behind a loading icon and opens a generic
 * network-error popup if login reports an error. The execute button validates the ID and then the
 * password, and on server success it runs a coroutine. That coroutine wipes the top-level files in
 * the persistent data folder, reopens and restores resources, updates PlayerPrefs, and shows a
 * completion popup whose close action returns to TopPage. BackPage closes an open popup first,
 * otherwise it goes to TopPage.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using UnityEngine.UI;
using Lorroren.Common;
using Lorroren.Http;
using System.Text.RegularExpressions;
using System.IO;
using Lorroren.Login;
using UniRx;
using Lorroren.ResourceManager;
using Lorroren.FileManager;

namespace Ralvizo
{
    public class TransferInputController : PageRoot
    {
        public InputField TransferIdInputField;
        public InputField TransferPasswordInputField;

        public GameObject PopUpInner;
        public PopupButton PopupButton;

        [SerializeField]
        private GameObject popupCommon;
        #region Life Cycle functions

        public override void Show(object[] parameters = null)
        {
            RalvizoSingletonMonoBehaviour<PopupManager>.Instance.SetObjInner(PopUpInner);
            base.Show();

            // The loading icon stays up until the login observable delivers its value. That value
            // is an error object, and null means the login succeeded.
            SingletonGameObjectComponent<LoadingWindow>.Instance.Show(LoadingWindow.LoadEffectType.LoadingIcon);            Lorroren.Common.SingletonMonoBehaviour<LoginManager>.Instance.Login().Subscribe(error =>
            {
                SingletonGameObjectComponent<LoadingWindow>.Instance.Hide(LoadingWindow.LoadEffectType.LoadingIcon);
                if (error == null)
                {
                    // On success the only thing done is hiding the loading icon.
                    return;
                }
                // The popup always shows this fixed domain, code 9999 and reason. Nothing from the
                // received error is shown to the player.
                var errorRes = new TelvonexResError()
                {
                    domain = "エラー",
                    code = 9999,
                    reason = "データ通信に失敗しました。\n通信環境の良いところで再度、お試しください。"
                };
                AppErrorButton[] buttons = new AppErrorButton[1]{
                    SingletonMonoBehaviour<AppErrorHandler>.Instance.CreateButton(
                        AppErrorHandler.PopupButtonStyle.Cancel,
                        "了解"
                    )
                };
                SingletonMonoBehaviour<AppErrorHandler>.Instance.CreateAndOpenPopup(errorRes, buttons, AppErrorHandler.ErrorType.NetwokError);
            });
        }

        #endregion

        #region network function
        /// <summary>
        /// Overridden with an empty body, so calling Login on this page does nothing. Logging in
        /// for this page happens in Show instead.
        /// </summary>
        public override void Login()
        {
        }
        #endregion

        #region Component onClickEvent

        public void OnClickExecuteTransfer()
        {
            // The ID is checked before the password, so when both are wrong only the ID error
            // popup appears.
            if (!validateTransferId())
            {
                return;
            }
            if (!validateTransferPassword())
            {
                return;
            }

            RalvizoSingletonMonoBehaviour<PopupManager>.Instance.SetActiveLoading(true);
            TransferService.ExecuteTransfer(
                new ExecuteTransferReq
                {
                    transferId = TransferIdInputField.text,
                    transferPassword = TransferPasswordInputField.text,
                },
                res =>
                {
                    // The loading overlay is left on here. The coroutine turns it off only after
                    // the cleanup, the wait and the popup setup are done.
                    AppUtilty.ClearCacheUserId();
                    StartCoroutine(openResultPopupCommon());
                },
                error =>
                {
                    // On error only the overlay is hidden; no popup is opened from this callback.
                    RalvizoSingletonMonoBehaviour<PopupManager>.Instance.SetActiveLoading(false);
                }
            );
        }

        IEnumerator openResultPopupCommon()
        {
            // The resource repository is closed before the files are deleted and reopened only
            // after the wait below.
            Lorroren.ResourceManager.ResourceEntryRepository.Close();
            // Directory.GetFiles without a search option lists only the top level, so files inside
            // subfolders of the persistent data path are not deleted.
            var fileNames = Directory.GetFiles(Lorroren.FileManager.FileManager.PersistentDataPath);
            fileNames.ToList().ForEach((path) => {
                Lorroren.FileManager.FileManager.DeleteFile(path);
            });
            // A fixed 3-second pause between deleting the files and reopening the repository.
            yield return new WaitForSeconds(3f);
            Lorroren.ResourceManager.ResourceEntryRepository.Open();
            Lorroren.Common.SingletonMonoBehaviour<ResourceEntryHelper>.Instance.Restore();
            // Drops the stored debug session key and marks the tutorial as finished (1), so the
            // moved account does not start in the tutorial flow on this device.
            PlayerPrefs.DeleteKey("debug_sessionid");
            PlayerPrefs.SetInt("TutorialFinished", 1);
            // Runs when the completion popup's close button is pressed: it clears the in-memory
            // session ID before returning to TopPage.
            System.Action closeButtonOnClickAction = (() =>
            {
                Lorroren.Common.SingletonMonoBehaviour<SoundManager>.Instance.Play(Sound.Main.Se_Ui_Select);
                LoginInfo.SessionId = null;
                SingletonGameObjectComponent<PageSwitcher>.Instance.SwitchPage("TopPage");
            });

            popupCommon.GetComponent<TransferCommonPopupView>().SetUI(
                "引き継ぎ完了",
                "データ引き継ぎを完了しました。\nTop画面に戻ります。"
            );
            // The popup is opened with its title turned off and the close action attached, and
            // only then is the loading overlay hidden.
            RalvizoSingletonMonoBehaviour<PopupManager>.Instance.MakePopup(null, popupCommon, PopupManager.EnumTitle.Off, closeButtonOnClickAction);
            RalvizoSingletonMonoBehaviour<PopupManager>.Instance.SetActiveLoading(false);
            yield return null;
        }
        #endregion
        private bool validateTransferId()
        {
            // The ID must be exactly 10 characters; 9 or 11 fail here.
            if (TransferIdInputField.text.Length != 10)
            {
                popupCommon.GetComponent<TransferCommonPopupView>().SetUI(
                    "エラー",
                    "引き継ぎIDは10文字です。"
                );
                RalvizoSingletonMonoBehaviour<PopupManager>.Instance.MakePopup(null, popupCommon);
                return false;
            }

            // After the length check, only ASCII letters and digits pass: "ABCDE12345" passes,
            // while "ABCDE-1234" has the right length and fails here.
            Match m = Regex.Match(TransferIdInputField.text, @"^[a-zA-Z0-9]+$");

            if (!m.Success)
            {
                popupCommon.GetComponent<TransferCommonPopupView>().SetUI(
                    "エラー",
                    "引き継ぎIDは半角英数字のみです。"
                );
                RalvizoSingletonMonoBehaviour<PopupManager>.Instance.MakePopup(null, popupCommon);
                return false;
            }

            return true;
        }

        private bool validateTransferPassword()
        {
            // Accepts 6 to 12 characters inclusive. Unlike the create page there is no confirm
            // field, and each rule has its own message.
            if (TransferPasswordInputField.text.Length < 6 || TransferPasswordInputField.text.Length > 12)
            {
                popupCommon.GetComponent<TransferCommonPopupView>().SetUI(
                    "エラー",
                    "パスワードの文字数は\n6文字から12文字です。"
                );
                RalvizoSingletonMonoBehaviour<PopupManager>.Instance.MakePopup(null, popupCommon);
                return false;
            }

            Match m = Regex.Match(TransferPasswordInputField.text, @"^[a-zA-Z0-9]+$");

            if (!m.Success)
            {
                popupCommon.GetComponent<TransferCommonPopupView>().SetUI(
                    "エラー",
                    "パスワードは半角英数字のみです。"
                );
                RalvizoSingletonMonoBehaviour<PopupManager>.Instance.MakePopup(null, popupCommon);
                return false;
            }

            return true;
        }

        public override void BackPage()
        {
            // While any app error popup exists, the back action is ignored.
            if (GameObject.FindObjectsOfType<AppErrorPopupController>().Length > 0)
            {
                return;
            }

            // Closes only the first active popup found when walking from the end of the list, then
            // stops; the page changes only when none is active.
            for (int i = RalvizoSingletonMonoBehaviour<PopupManager>.Instance.objListViewingPopup.Count; i > 0; i--)
            {
                if (RalvizoSingletonMonoBehaviour<PopupManager>.Instance.objListViewingPopup[i - 1].GetComponent<PopupInner>().isActiveAndEnabled)
                {
                    RalvizoSingletonMonoBehaviour<PopupManager>.Instance.objListViewingPopup[i - 1].GetComponent<PopupInner>().ClosePopup();
                    return;
                }
            }

            Lorroren.Common.SingletonMonoBehaviour<SoundManager>.Instance.Play(Sound.Main.Se_Ui_Decide);
            SingletonGameObjectComponent<PageSwitcher>.Instance.SwitchPage("TopPage");
        }
    }
}
