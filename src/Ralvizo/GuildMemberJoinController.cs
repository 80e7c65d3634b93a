/*
 * Runs the screen for reviewing join applications to the player's guild. Show opens the loading
 * icon. When the base controller reports it is initialized, createList builds the applicant list
 * and the member and applicant counts from guildModel, and the loading icon is hidden. Row and
 * popup views call back into this controller to open the detail, confirmation and completion
 * popups, and to approve or reject an application. Each request brackets its work with the loading
 * icon and rebuilds the list on success. BackPage closes any open popups and returns to the guild
 * settings page.
 */
using System;
using System.Linq;
using Lorroren.Common;
using LitJson;
using uTools;
using UnityEngine;
using UnityEngine.UI;

namespace Ralvizo
{
    public class GuildMemberJoinController : BaseGuildController
    {
        /// <summary>
        /// Registered with PopupManager in Show as the container this screen's popups use.
        /// </summary>
        public GameObject PopupInner;

        [SerializeField]
        private GuildMemberJoinListView guildMemberJoinListView;

        [SerializeField]
        private Text guildMemberTotalNum;
        [SerializeField]
        private Text guildMemberTotalMaxNum;
        [SerializeField]
        private Text applicantsNum;

        /// <summary>
        /// Holds the five inspector-assigned popup roots this controller initializes and opens.
        /// </summary>
        [SerializeField]
        private PopupContents Popup;

        public override void Show(object[] parameters = null)
        {
            base.Show(parameters);

            // Must run on every Show so that popups opened from this screen attach to its own
            // inner container.
            RalvizoSingletonMonoBehaviour<PopupManager>.Instance.SetObjInner(this.PopupInner);

            // 申請者なしのタイトル非表示
            guildMemberJoinListView.NoDataTitle.SetActive(false);

            // ローディングスタート
            SingletonGameObjectComponent<LoadingWindow>.Instance.Show(LoadingWindow.LoadEffectType.LoadingIcon);
        }

        /// <summary>
        /// ベースコントローラー初期化時処理
        /// </summary>
        protected override void onInitializedBaseController()
        {
            // Only runs once base initialization is done, so guildModel is assumed ready here. It
            // closes the loading icon opened in Show.
            createList();

            // ローディング終了
            SingletonGameObjectComponent<LoadingWindow>.Instance.Hide(LoadingWindow.LoadEffectType.LoadingIcon);
        }

        /// <summary>
        /// リスト作成
        /// </summary>
        private void createList()
        {
            // ScrollLoopを初期化
            guildMemberJoinListView.Initialize(guildModel);
            // ギルドメンバーデータセット
            setGuildMemberData();
        }

        /// <summary>
        /// ギルドメンバーデータセット
        /// </summary>
        private void setGuildMemberData()
        {
            guildMemberTotalNum.text = guildModel.MyGuildData.MemberNum.ToString();
            guildMemberTotalMaxNum.text = guildModel.MyGuildData.MaxMember.ToString();
            // The applicant count is the length of the received-request list, so it matches the
            // rows the list view builds from the same list.
            applicantsNum.text = guildModel.ReceivedJoinRequestDataList.Count().ToString();
        }

        /// <summary>
        /// ポップアップ表示：ユーザー詳細
        /// </summary>
        public void OpenPopUpUserDetail(GuildJoinRequestUserDataEntity userJoinData)
        {
            Popup.MemberDetail.GetComponent<GuildMemberJoinMemberDetailPopupView>().Initialize(userJoinData);
            // The detail popup is the only one with a visible title. The confirmation and
            // completion popups pass a null title with the title turned off.
            RalvizoSingletonMonoBehaviour<PopupManager>.Instance.MakePopup("ユーザー詳細", Popup.MemberDetail, PopupManager.EnumTitle.On);
        }

        /// <summary>
        /// ポップアップ表示：加入承認確認
        /// </summary>
        public void OpenPopUpJoinApprovalConfirmation(GuildJoinRequestUserDataEntity userJoinData)
        {
            // Passes the player's own guild so the confirmation view can read its member count and
            // capacity.
            Popup.JoinApprovalConfirmation.GetComponent<GuildMemberJoinApprovalConfirmationView>().Initialize(userJoinData, guildModel.MyGuildData);
            RalvizoSingletonMonoBehaviour<PopupManager>.Instance.MakePopup(null, Popup.JoinApprovalConfirmation, PopupManager.EnumTitle.Off);
        }

        /// <summary>
        /// ポップアップ表示：加入承認完了
        /// </summary>
        private void openPopUpJoinApprovalCompletion()
        {
            RalvizoSingletonMonoBehaviour<PopupManager>.Instance.MakePopup(null, Popup.JoinApprovalCompletion, PopupManager.EnumTitle.Off);
        }

        /// <summary>
        /// ポップアップ表示：加入拒否確認
        /// </summary>
        public void OpenPopUpJoinDenialConfirmation(GuildJoinRequestUserDataEntity userJoinData)
        {
            Popup.JoinDenialConfirmation.GetComponent<GuildMemberJoinDenialConfirmationView>().Initialize(userJoinData);
            RalvizoSingletonMonoBehaviour<PopupManager>.Instance.MakePopup(null, Popup.JoinDenialConfirmation, PopupManager.EnumTitle.Off);
        }

        /// <summary>
        /// ポップアップ表示：加入拒否完了
        /// </summary>
        private void openPopUpJoinDenialCompletion()
        {
            RalvizoSingletonMonoBehaviour<PopupManager>.Instance.MakePopup(null, Popup.JoinDenialCompletion, PopupManager.EnumTitle.Off);
        }

        //////////////////////////////////////////////////////////////////////
        // データロード関連

        /// <summary>
        /// 加入申請を承認
        /// </summary>
        public void AcceptGuildJoinRequest(GuildJoinRequestUserDataEntity userJoinData)
        {
            //ローディング開始
            SingletonGameObjectComponent<LoadingWindow>.Instance.Show(LoadingWindow.LoadEffectType.LoadingIcon);

            // Runs after the approval succeeds. It hides the loading icon first, then rebuilds the
            // list and counts from the current guildModel, then shows the completion popup.
            Action successCallback = () =>
            {
                //ローディング終了
                SingletonGameObjectComponent<LoadingWindow>.Instance.Hide(LoadingWindow.LoadEffectType.LoadingIcon);
                
                createList();

                openPopUpJoinApprovalCompletion();

            };

            // On failure the loading icon is hidden and nothing else changes, so no completion
            // popup opens and the list stays as it was.
            Action <AppResErrorContainer> errorCallback = (error) => {
                //ローディング終了
                SingletonGameObjectComponent<LoadingWindow>.Instance.Hide(LoadingWindow.LoadEffectType.LoadingIcon);
            };

            // Calls the three-argument overload that takes the callbacks, which is a different
            // method from this public one.
            AcceptGuildJoinRequest(userJoinData, successCallback, errorCallback);
        }

        /// <summary>
        /// 加入申請を拒否
        /// </summary>
        public void RejectGuildJoinRequest(GuildJoinRequestUserDataEntity userJoinData)
        {
            //ローディング開始
            SingletonGameObjectComponent<LoadingWindow>.Instance.Show(LoadingWindow.LoadEffectType.LoadingIcon);

            Action successCallback = () =>
            {
                //ローディング終了
                SingletonGameObjectComponent<LoadingWindow>.Instance.Hide(LoadingWindow.LoadEffectType.LoadingIcon);
                
                createList();

                openPopUpJoinDenialCompletion();
            };

            // As with approval, an error only clears the loading icon.
            Action<AppResErrorContainer> errorCallback = (error) => {
                //ローディング終了
                SingletonGameObjectComponent<LoadingWindow>.Instance.Hide(LoadingWindow.LoadEffectType.LoadingIcon);
            };

            RejectGuildJoinRequest(userJoinData, successCallback, errorCallback);
        }

        /// <summary>
        /// Back navigation: close open popups from the top down, play the back sound, shrink the
        /// list rows, then switch pages.
        /// </summary>
        public override void BackPage()
        {
            // エラー中は何もしない
            if (FindObjectsOfType<AppErrorPopupController>().Length > 0)
            {
                // While any error popup exists, back is ignored, so the error must be dismissed
                // first.
                return;
            }

            // Counts down from Count to 1 and uses index i-1. With three popups it visits 2, 1, 0,
            // so the most recent popup closes first, and inactive ones are skipped.
            for (int i = RalvizoSingletonMonoBehaviour<PopupManager>.Instance.objListViewingPopup.Count; i > 0; i--)
            {
                if (RalvizoSingletonMonoBehaviour<PopupManager>.Instance.objListViewingPopup[i - 1].GetComponent<PopupInner>().isActiveAndEnabled)
                {
                    RalvizoSingletonMonoBehaviour<PopupManager>.Instance.objListViewingPopup[i - 1].GetComponent<PopupInner>().ClosePopup();
                }
            }

            // 戻る音を鳴らす
            SoundManager.Instance.Play(Sound.Main.Se_Ui_Decide);

            // Sets every row's scale to zero so the list starts hidden and scales in again the
            // next time it is shown.
            guildMemberJoinListView.InitializeScale();

            // ギルドメニューページへ遷移
            var parameters = new object[] { guildModel };
            // The guild model is passed as the only page parameter, so the settings page receives
            // the same data this screen used.
            SingletonGameObjectComponent<PageSwitcher>.Instance.SwitchPage("GuildSettingPage", parameters);
        }

        /// <summary>
        /// Serializable so Unity shows these fields in the inspector under the Popup field.
        /// </summary>
        [Serializable]
        private class PopupContents
        {
            public GameObject MemberDetail;
            public GameObject JoinApprovalConfirmation;
            public GameObject JoinApprovalCompletion;
            public GameObject JoinDenialConfirmation;
            public GameObject JoinDenialCompletion;
        }
    }
}
