/*
 * Runs the friend search page. Show registers the page with the popup manager, clears the name
 * input and fills the status bar with the accepted-friend count and the user's friend limit. A
 * unit-icon texture cache passed in the page parameters is handed to the search result component.
 * BackPage writes that cache back into the same slot before returning to the friend main page, so
 * the cache survives the round trip. BackPage closes one open inner popup per call before it
 * leaves, and does nothing while an error popup exists. The other handlers request a pass number
 * from the server, open a LINE share message or play the select sound.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using Lorroren;
using Lorroren.ResourceManager;
using UnityEngine;
using UnityEngine.UI;

namespace Ralvizo{
	public class FriendSearchController : PageRoot {
        //インナーポップアップ
        public GameObject						PopupInner;
        //ステータスバー
        public FriendSearchStatusBar            StatusBar;
        //入力
        public InputField                       InputField;
        //送られてきたパラメーター
	    [HideInInspector]
	    private object[]							objParameters;
        [SerializeField]
        private GameObject                      friendSearchResult;
        /// <summary>
        /// Created on first use by the friendDataAccess property.
        /// </summary>
        private FriendDataAccess                _cFriendDataAccess;
        //パス発行先
        public Text                             PassNumber;
        private GameObject                      calc;
        public GameObject                       IssueLoading;

        private UserDataAccess                  userDataAccess = new UserDataAccess();
        /// <summary>
        /// Pass numbers are shown zero-padded to this many digits.
        /// </summary>
        private const int						NUMBER_MAX_LENGTH = 5;

        private FriendDataAccess friendDataAccess
        {
            get
            {
                return this._cFriendDataAccess ?? (this._cFriendDataAccess = new FriendDataAccess());
            }
        }

        /// <summary>
        /// 表示します。
        /// </summary>
        /// <param name="parameters"></param>
        public override void Show(object[] parameters = null)
        {
            base.Show();
            this.objParameters = parameters;
            // The cache sits at index 0 when exactly one parameter is passed, and at index 2 when
            // more than two are passed. With two parameters or none, it is left unchanged.
            if (this.objParameters != null && this.objParameters.Length == 1)
            {
                this.friendSearchResult
                    .GetComponent<FriendSearchPopupResult>()
                    .UnitIconTexture = this.objParameters[0] as IDictionary<string, Texture2D>;
            }
            else if (this.objParameters != null && this.objParameters.Length > 2)
            {
                this.friendSearchResult
                    .GetComponent<FriendSearchPopupResult>()
                    .UnitIconTexture = this.objParameters[2] as IDictionary<string, Texture2D>;
            }
            // ポップアップセット
            RalvizoSingletonMonoBehaviour<PopupManager>.Instance.SetObjInner (this.PopupInner);
            InputField.text = string.Empty;
            var userData = this.userDataAccess.GetUserData();
            StatusBar.SetUI(friendDataAccess.GetRelationshipDataCount("ACCEPT").ToString(), userData.maxFriend.ToString());
        }

        /// <summary>
        /// 戻ります。
        /// 一つずつ下げてゆく。
        /// </summary>
        public override void BackPage()
        {
            if (FindObjectsOfType<AppErrorPopupController>().Length > 0) {
                return;
            }

            // Walks the viewing-popup list from its end, so the most recently added active popup
            // closes first and only one closes per back press.
            for (int i = RalvizoSingletonMonoBehaviour<PopupManager>.Instance.objListViewingPopup.Count; i > 0; i--)
            {
                var obj = RalvizoSingletonMonoBehaviour<PopupManager>.Instance.objListViewingPopup[i - 1].GetComponent<PopupInner>();
                if (obj.isActiveAndEnabled)
                {
                    RalvizoSingletonMonoBehaviour<PopupManager>.Instance.objListViewingPopup[i - 1].GetComponent<PopupInner>().ClosePopup();
                    return;
                }
            }
			SoundManager.Instance.Play ( Sound.Main.Se_Ui_Close ) ;
            // Mirror of Show: the possibly updated cache goes back into the slot it came from.
            if (this.objParameters != null && this.objParameters.Length == 1)
            {
                this.objParameters[0] = this.friendSearchResult
                    .GetComponent<FriendSearchPopupResult>()
                    .UnitIconTexture;
            }
            else if (this.objParameters != null && this.objParameters.Length > 2)
            {
                this.objParameters[2] = this.friendSearchResult
                    .GetComponent<FriendSearchPopupResult>()
                    .UnitIconTexture;
            }

            // MainPageに戻る
			PageSwitcher.Instance.SwitchPage ("FriendMainPage", this.objParameters);
        }

        /// <summary>
        /// OnClick生成ボタン
        /// </summary>
        /// <param name="popupButton"></param>
        public void OnClickPassNumberGenerateButton(PopupButton popupButton)
        {
            // The loading overlay stays up until either callback clears it, and the old number is
            // blanked in the meantime.
            RalvizoSingletonMonoBehaviour<PopupManager>.Instance.SetActiveLoading(true);
            PassNumber.text = string.Empty;

            Action<FriendPassNumberGenerateRes> onSuccess = (res) =>
            {
                RalvizoSingletonMonoBehaviour<PopupManager>.Instance.SetActiveLoading(false);
                if (res.result)
                {
                    popupButton.PopupOpen();
                    // The D5 format pads with leading zeros, so 42 becomes 00042.
                    PassNumber.text = res.passNumber.ToString("D" + NUMBER_MAX_LENGTH);
                }
                else
                {
                    // When the server refuses, its message is shown in an error popup instead of
                    // the pass popup.
                    popupButton.ErrorPopupOpen(res.message, "エラー");
                }
            };
            Action<AppResErrorContainer> onError = (error) =>
            {
                // Transport errors only hide the loading overlay.
                RalvizoSingletonMonoBehaviour<PopupManager>.Instance.SetActiveLoading(false);
            };

            FriendService.GeneratePassNumber(onSuccess, onError);
        }

        /// <summary>
        /// ライン
        /// </summary>
        public void ExecLine()
        {
		    SoundManager.Instance.Play ( Sound.Main.Se_Ui_Select ) ;
            string postMessage = "アマテラスを一緒に遊ぼう！\n【http://www.game.example/】";
            // The message is URL-escaped as UTF-8 so that the newline and the non-ASCII text
            // survive in the query string.
            Application.OpenURL("http://line.me/R/msg/text/?" + WWW.EscapeURL(postMessage, Encoding.UTF8));
        }

        /// <summary>
        /// OnClickSoundを鳴らします。
        /// </summary>
        public void OnClickButtonSound()
        {
		    SoundManager.Instance.Play(Sound.Main.Se_Ui_Select);
        }
	}
}
