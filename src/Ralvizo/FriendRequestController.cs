/*
 * Page controller for the incoming friend-request list. Show registers the popup container with
 * PopupManager, hands any cached unit-icon textures to FriendRequestUserList and starts its
 * list-building coroutine. BackPage first yields to error popups and open popups, and only then
 * returns to FriendMainPage, passing the parameters back with the list's current texture
 * dictionary. The accept-all and reject-all handlers show a loading overlay, call FriendService
 * and rebuild the list on success.
 */
using Lorroren.Common;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Ralvizo
{

    public class FriendRequestController : PageRoot
    {
        public GameObject objUserList;
        public GameObject PopupInner;
        [HideInInspector]
        private object[] objParameters = null;

        public override void Show(object[] parameters = null)
        {
            // Base Show is called with null rather than the parameters; they are kept in
            // objParameters for reuse by BackPage.
            base.Show(null);
            objParameters = parameters;
            // The texture dictionary sits at index 0 when exactly one parameter is passed and at
            // index 2 when three or more are passed; a two-element array hands no textures over.
            if (objParameters != null && objParameters.Length == 1)
            {
                objUserList.GetComponent<FriendRequestUserList>().UnitIconTexture = objParameters[0] as IDictionary<string, Texture2D>;
            }
            else if(objParameters != null && objParameters.Length > 2)
            {
                objUserList.GetComponent<FriendRequestUserList>().UnitIconTexture = objParameters[2] as IDictionary<string, Texture2D>;
            }
            RalvizoSingletonMonoBehaviour<PopupManager>.Instance.SetObjInner(PopupInner);
            StartCoroutine(objUserList.GetComponent<FriendRequestUserList>().MakeList());
        }

        public override void BackPage()
        {
            // While any error popup exists, back navigation is ignored entirely.
            AppErrorPopupController[] controllers = FindObjectsOfType<AppErrorPopupController>();
            if (controllers.Length > 0)
            {
                return;
            }

            // Walks objListViewingPopup from its last entry down and closes the first active popup
            // found, so each back press closes at most one popup and only leaves the page when
            // none is active.
            for (int i = RalvizoSingletonMonoBehaviour<PopupManager>.Instance.objListViewingPopup.Count; i > 0; i--)
            {
                if (RalvizoSingletonMonoBehaviour<PopupManager>.Instance.objListViewingPopup[i - 1].GetComponent<PopupInner>().isActiveAndEnabled)
                {
                    RalvizoSingletonMonoBehaviour<PopupManager>.Instance.objListViewingPopup[i - 1].GetComponent<PopupInner>().ClosePopup();
                    return;
                }
            }
            SingletonMonoBehaviour<SoundManager>.Instance.Play(Sound.Main.Se_Ui_Close);
            if (objParameters != null && objParameters.Length == 1)
            {
                // Writes the possibly rebuilt texture dictionary back into the same slot it came
                // from, so FriendMainPage receives the current one.
                objParameters[0] = objUserList.GetComponent<FriendRequestUserList>().UnitIconTexture;
            }
            else if(objParameters != null && objParameters.Length > 2)
            {
                objParameters[2] = objUserList.GetComponent<FriendRequestUserList>().UnitIconTexture;
            }
            SingletonGameObjectComponent<PageSwitcher>.Instance.SwitchPage("FriendMainPage", objParameters);
        }

        /// <summary>
        /// 申請許可全許可
        /// </summary>
        public void OnClickAllAcceptButton(PopupButton popupButton)
        {
            RalvizoSingletonMonoBehaviour<PopupManager>.Instance.SetActiveLoading(true, false);
            //処理成功
            System.Action<RelationshipUpdateRes> OnSuccessAction = (res) =>
            {
                // The list is rebuilt whether or not res.result is true; only the popup shown
                // afterwards differs.
                StartCoroutine(objUserList.GetComponent<FriendRequestUserList>().MakeList());
                RalvizoSingletonMonoBehaviour<PopupManager>.Instance.SetActiveLoading(false, false);

                if (res.result)
                {
                    popupButton.PopupOpen();
                }
                else
                {
                    popupButton.ErrorPopupOpen(res.message, "エラー", PopupError.EnumButtonPatern.OK);
                }

            };

            //システムエラー
            System.Action<AppResErrorContainer> OnErrorAction = (AppResErrorContainer error) =>
            {

                RalvizoSingletonMonoBehaviour<PopupManager>.Instance.SetActiveLoading(false, false);

                System.Action OnOkButton = () =>
                {

                };

                // The OK action is empty, so the popup only reports the error.
                AppUtilty.ShowErrorPopupWithOkCancel(OnOkButton, error);
            };


            FriendService.SetRelationshipDataAcceptAll(OnSuccessAction, OnErrorAction);
        }

        /// <summary>
        /// 申請許可全拒否
        /// </summary>
        public void OnClickAllRejectButton()
        {
            RalvizoSingletonMonoBehaviour<PopupManager>.Instance.SetActiveLoading(true, false);
            //処理成功
            System.Action<RelationshipUpdateRes> OnSuccessAction = (res) =>
            {
                RalvizoSingletonMonoBehaviour<PopupManager>.Instance.SetActiveLoading(false, false);

                // Unlike accept-all, success here opens no popup and res.result is not checked.
                StartCoroutine(objUserList.GetComponent<FriendRequestUserList>().MakeList());
            };

            //システムエラー
            System.Action<AppResErrorContainer> OnErrorAction = (AppResErrorContainer error) =>
            {

                RalvizoSingletonMonoBehaviour<PopupManager>.Instance.SetActiveLoading(false, false);

                System.Action OnOkButton = () =>
                {

                };

                AppUtilty.ShowErrorPopupWithOkCancel(OnOkButton, error);
            };

            FriendService.SetRelationshipDataRejectAll(OnSuccessAction, OnErrorAction);
        }

        /// <summary>
        /// クリック音
        /// </summary>
        public void OnClickButtonSound()
        {
            SingletonMonoBehaviour<SoundManager>.Instance.Play(Sound.Main.Se_Ui_Select);
        }
    }
}
