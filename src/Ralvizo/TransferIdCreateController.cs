/*
 * Runs the page where a player sets a password to issue a data-transfer ID. Show either displays
 * the page at once or first asks TransferService whether transfer data already exists; if it does,
 * the player is sent straight to TransferIdOutputPage with the existing ID. The create button
 * checks the two password fields locally before calling CreateTransferId, then hands the new ID
 * and password to the same output page. The loading overlay is switched on before each server call
 * and off in both its success and error callbacks. BackPage closes an open popup first and only
 * leaves for the menu when none is active.
 */
using UnityEngine;
using System.Linq;
using UnityEngine.UI;
using Lorroren.Common;
using Lorroren.Http;
using Ralvizo;
using Lorroren.NativeInterfaces;
using System.Text.RegularExpressions;

namespace Ralvizo
{
    public class TransferIdCreateController : PageRoot
    {
        public InputField InputFieldPassword;
        public InputField InputFieldPasswordConfirm;

        public GameObject PopUpInner;
        public PopupButton PopupButton;

        [SerializeField]
        private GameObject popupError;

        #region Life Cycle functions

        public override void Show(object[] parameters = null)
        {
            // Only a first parameter that is the boolean true skips the server check. A null
            // array, an empty array (FirstOrDefault returns null), a null first element or false
            // all take the check path, and a non-bool first element would throw
            // InvalidCastException on the cast.
            if ((parameters != null)&&(parameters.FirstOrDefault() != null)&&((bool)parameters.FirstOrDefault()))
            {
                base.Show();
                RalvizoSingletonMonoBehaviour<PopupManager>.Instance.SetObjInner(PopUpInner);
                Lorroren.Common.SingletonMonoBehaviour<SoundManager>.Instance.Play(Sound.Main.Bgm_Main);
            }
            else
            {
                RalvizoSingletonMonoBehaviour<PopupManager>.Instance.SetActiveLoading(true);
                TransferService.CheckTransferData(
                    res =>
                    {
                        if (res.transferIdCheckResult)
                        {
                            // The output page receives false at index 0 and the existing ID, with
                            // no password. The create path sends true, the new ID and the typed
                            // password, so the output page can tell the two apart by the first
                            // element.
                            object[] _params = { false, res.transferId };
                            SingletonGameObjectComponent<PageSwitcher>.Instance.SwitchPage("TransferIdOutputPage", _params);
                        }
                        else
                        {
                            base.Show();
                            RalvizoSingletonMonoBehaviour<PopupManager>.Instance.SetObjInner(PopUpInner);
                            Lorroren.Common.SingletonMonoBehaviour<SoundManager>.Instance.Play(Sound.Main.Bgm_Main);
                        }

                        // Runs after either branch, so the overlay is hidden whether the page
                        // switched away or showed itself.
                        RalvizoSingletonMonoBehaviour<PopupManager>.Instance.SetActiveLoading(false);
                    },
                    error =>
                    {
                        // On error only the overlay is hidden. base.Show is not called here, so
                        // the page itself is not displayed by this path.
                        RalvizoSingletonMonoBehaviour<PopupManager>.Instance.SetActiveLoading(false);
                    }
                );
            }
        }

        #endregion

        #region Component onClickEvent

        public void OnClickTransferPassword()
        {
            // When validation fails it has already opened its own error popup, so nothing else is
            // done here.
            if (!validateTransferPassword())
            {
                return;
            }
            RalvizoSingletonMonoBehaviour<PopupManager>.Instance.SetActiveLoading(true);
            TransferService.CreateTransferId(
                new CreateTransferIdReq
                {
                    transferPassword = InputFieldPassword.text,
                },
                res =>
                {
                    RalvizoSingletonMonoBehaviour<PopupManager>.Instance.SetActiveLoading(false);
                    // Positional order matters to the output page: true (newly created), then the
                    // server-issued ID, then the password exactly as typed.
                    object[] _params = { true ,
                                         res.transferId,
                                         InputFieldPassword.text
                                       };
                    Lorroren.Common.SingletonMonoBehaviour<SoundManager>.Instance.Play(Sound.Main.Se_Ui_Decide);
                    SingletonGameObjectComponent<PageSwitcher>.Instance.SwitchPage("TransferIdOutputPage", _params);
                },
                error =>
                {
                    RalvizoSingletonMonoBehaviour<PopupManager>.Instance.SetActiveLoading(false);
                }
            );
        }
        #endregion

        private bool validateTransferPassword()
        {
            // Length is checked first, with 6 and 12 both allowed: "abc" (3) and a 13-character
            // entry fail here. The message is the same one used for the character-set check below.
            if (InputFieldPassword.text.Length < 6 || InputFieldPassword.text.Length > 12)
            {
                popupError.GetComponent<TransferCommonPopupView>().SetUI(
                        "エラー",
                        "パスワードは\n半角英数6文字以上12文字以内で\n入力してください。"
                    );
                RalvizoSingletonMonoBehaviour<PopupManager>.Instance.MakePopup(null, popupError);
                return false;
            }

            // The confirm field must match exactly, compared as an ordinal string, so "Abc123" and
            // "abc123" differ.
            if (InputFieldPassword.text != InputFieldPasswordConfirm.text)
            {
                popupError.GetComponent<TransferCommonPopupView>().SetUI(
                        "エラー",
                        "パスワードが一致しません。"
                    );
                RalvizoSingletonMonoBehaviour<PopupManager>.Instance.MakePopup(null, popupError);
                return false;
            }

            // Requires one or more ASCII letters or digits and nothing else, so "abc-123" passes
            // the length check but fails here.
            System.Text.RegularExpressions.Match m = System.Text.RegularExpressions.Regex.Match(
                InputFieldPassword.text, @"^[a-zA-Z0-9]+$");

            if (!m.Success)
            {
                popupError.GetComponent<TransferCommonPopupView>().SetUI(
                        "エラー",
                        "パスワードは\n半角英数6文字以上12文字以内で\n入力してください。"
                    );
                RalvizoSingletonMonoBehaviour<PopupManager>.Instance.MakePopup(null, popupError);
                return false;
            }

            return true;
        }

        public override void BackPage()
        {
            // While any app error popup exists in the scene, the back action is ignored entirely.
            if (GameObject.FindObjectsOfType<AppErrorPopupController>().Length > 0)
            {
                return;
            }

            // Walks the viewing-popup list from its end toward index 0 and closes only the first
            // active popup it finds, so each back press closes at most one popup and stays on this
            // page.
            for (int i = RalvizoSingletonMonoBehaviour<PopupManager>.Instance.objListViewingPopup.Count; i > 0; i--)
            {
                if (RalvizoSingletonMonoBehaviour<PopupManager>.Instance.objListViewingPopup[i - 1].GetComponent<PopupInner>().isActiveAndEnabled)
                {
                    RalvizoSingletonMonoBehaviour<PopupManager>.Instance.objListViewingPopup[i - 1].GetComponent<PopupInner>().ClosePopup();
                    return;
                }
            }

            // Reached only when no listed popup is active: it plays the decide sound and loads
            // MenuTopPage in the menu scene behind a full-screen loading effect.
            Lorroren.Common.SingletonMonoBehaviour<SoundManager>.Instance.Play(Sound.Main.Se_Ui_Decide);
            SingletonGameObjectComponent<PageSwitcher>.Instance.SwitchPage(CommonConst.GENERAL_PAGE_PATH + "MenuScene", "MenuTopPage", null, LoadingWindow.LoadEffectType.FullScreenLoading);
        }

    }
}
