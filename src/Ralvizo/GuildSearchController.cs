/*
 * Drives the guild search screen. It shows a loading icon when the screen opens. Once the base
 * controller reports initialization, it builds the list view from the shared guildModel. It also
 * opens the detail, confirmation and completion popups that the row and popup views call back
 * into. Search, join, join-request and cancel each show the loading icon, then call a
 * callback-taking overload with a success lambda and an error lambda, and both lambdas hide the
 * icon again. After a successful request or cancel, the completion popup opens and the list is
 * rebuilt from guildModel; after a successful join, the search is cleared and the screen moves to
 * the chat page.
 */
using System;
using Lorroren.Localize;
using Lorroren.Common;
using UnityEngine;
using UnityEngine.UI;

namespace Ralvizo
{
    public class GuildSearchController : BaseGuildController
    {
        [SerializeField]
        private GuildSearchListView guildListView;

        [SerializeField]
        private GameObject searchButton;

        [SerializeField]
        private InputField inputField;

        /// <summary>
        /// Handed to PopupManager.SetObjInner in Show, so it is registered again every time the
        /// screen opens.
        /// </summary>
        public GameObject PopupInner;

        /// <summary>
        /// Groups the scene objects reused as popup bodies. Where a body has a view component, the
        /// Open method fills it before passing the object to PopupManager.MakePopup.
        /// </summary>
        [Serializable]
        private class PopupContents
        {
            public GameObject GuildDetail;
            public GameObject MemberDetail;
            public GameObject GuildJoinConfirmation;
            public GameObject GuildJoinCompletion;
            public GameObject GuildApplyConfirmation;
            public GameObject GuildApplyCompletion;
            public GameObject GuildApplyReleasedConfirmation;
            public GameObject GuildApplyReleasedCompletion;
            public GameObject EmojiCaution;
        }

        [SerializeField]
        private PopupContents Popup;

        public override void Show(object[] parameters = null)
        {
            base.Show(parameters);

            RalvizoSingletonMonoBehaviour<PopupManager>.Instance.SetObjInner(PopupInner);

            // Hides a no-data title left over from an earlier visit; the list view turns it back
            // on only for an empty list.
            guildListView.NoDataTitle.SetActive(false);

            // This loading icon stays up until onInitializedBaseController has built the list, so
            // it covers the wait for initialization.
            SingletonGameObjectComponent<LoadingWindow>.Instance.Show(LoadingWindow.LoadEffectType.LoadingIcon);
        }

        /// <summary>
        /// 初期化完了
        /// </summary>
        protected override void onInitializedBaseController()
        {
            // The list is built before the icon is hidden, so the icon stays up until the list
            // view has been initialized.
            createList();

            SingletonGameObjectComponent<LoadingWindow>.Instance.Hide(LoadingWindow.LoadEffectType.LoadingIcon);

            // When there is no FooterManager instance, the message-count reset is skipped.
            if (RalvizoSingletonMonoBehaviour<FooterManager>.Instance != null)
            {
                RalvizoSingletonMonoBehaviour<FooterManager>.Instance.ResetNewMessageCount();
            }
        }

        private void createList()
        {
            // Every refresh goes through here. The list view reads guildModel's flags and lists to
            // choose between the recommended, applying and search sections.
            guildListView.Initialize(guildModel);
        }

        /// <summary>
        /// ギルド詳細を開く
        /// </summary>
        public void OpenPopUpGuildDetail(GuildDataEntity guildData)
        {
            // The body is filled before MakePopup, so the popup opens with this guild's data and
            // with buttons set for MyJoinStatus; the member scroll is moved to the top afterwards.
            Popup.GuildDetail.GetComponent<GuildSearchDetailPopupView>().Initialize(guildData, guildModel.MyJoinStatus);
            RalvizoSingletonMonoBehaviour<PopupManager>.Instance.MakePopup("ギルド詳細", Popup.GuildDetail, PopupManager.EnumTitle.On);
            Popup.GuildDetail.GetComponent<GuildSearchDetailPopupView>().SetScrollRect();
        }

        /// <summary>
        /// 申請中一覧から、ギルド詳細を開く
        /// </summary>
        public void OpenPopUpApplyingGuildDetail()
        {
            Popup.GuildDetail.GetComponent<GuildSearchDetailPopupView>().Initialize(guildModel.RequestedGuildData, guildModel.MyJoinStatus);
            // This must come after Initialize. Initialize hides the release button through
            // setApplyJoin, and this call shows it again for a JoinRequested status while hiding
            // apply and join.
            Popup.GuildDetail.GetComponent<GuildSearchDetailPopupView>().SetApplyingReleasedButton(guildModel.MyJoinStatus);
            RalvizoSingletonMonoBehaviour<PopupManager>.Instance.MakePopup("ギルド詳細", Popup.GuildDetail, PopupManager.EnumTitle.On);
            Popup.GuildDetail.GetComponent<GuildSearchDetailPopupView>().SetScrollRect();
        }

        /// <summary>
        /// ギルドメンバーの詳細を開く
        /// </summary>
        public void OpenPopUpUserInfo(GuildUserDataEntity memberData)
        {
            Popup.MemberDetail.GetComponent<GuildCommonMemberDetailPopupView>().SetUIUser(memberData);
            RalvizoSingletonMonoBehaviour<PopupManager>.Instance.MakePopup("ユーザー詳細", Popup.MemberDetail,
                PopupManager.EnumTitle.On);
        }

        /// <summary>
        /// ギルド参加確認を開く
        /// </summary>
        public void OpenPopUpGuildJoinConfirmation(GuildDataEntity guildData)
        {
            Popup.GuildJoinConfirmation.GetComponent<GuildSearchJoinConfirmationPopupView>().Initialize(guildData);
            // Confirmation and completion popups pass a null title with EnumTitle.Off, unlike the
            // two detail popups, which have titles.
            RalvizoSingletonMonoBehaviour<PopupManager>.Instance.MakePopup(null, Popup.GuildJoinConfirmation, PopupManager.EnumTitle.Off);
        }

        /// <summary>
        /// ギルド参加完了を開く
        /// </summary>
        private void openPopUpGuildJoinCompletion()
        {
            // Private, and called only from JoinGuild's success lambda.
            RalvizoSingletonMonoBehaviour<PopupManager>.Instance.MakePopup(null, Popup.GuildJoinCompletion, PopupManager.EnumTitle.Off);
        }

        /// <summary>
        /// ギルド申請確認を開く
        /// </summary>
        public void OpenPopUpGuildApplyConfirmation(GuildDataEntity guildData)
        {
            Popup.GuildApplyConfirmation.GetComponent<GuildApplyConfirmationPopupView>().Initialize(guildData);
            RalvizoSingletonMonoBehaviour<PopupManager>.Instance.MakePopup(null, Popup.GuildApplyConfirmation, PopupManager.EnumTitle.Off);
        }

        /// <summary>
        /// ギルド申請完了を開く
        /// </summary>
        private void openPopUpGuildApplyCompletion()
        {
            // Private, and called only from SendGuildJoinRequest's success lambda.
            RalvizoSingletonMonoBehaviour<PopupManager>.Instance.MakePopup(null, Popup.GuildApplyCompletion, PopupManager.EnumTitle.Off);
        }

        /// <summary>
        /// ギルド申請解除確認を開く
        /// </summary>
        public void OpenPopUpGuildApplyReleasedConfirmation()
        {
            Popup.GuildApplyReleasedConfirmation.GetComponent<GuildApplyReleasedConfirmationPopupView>().Initialize(guildModel);
            RalvizoSingletonMonoBehaviour<PopupManager>.Instance.MakePopup(null, Popup.GuildApplyReleasedConfirmation, PopupManager.EnumTitle.Off);
        }

        /// <summary>
        /// ギルド申請解除完了を開く
        /// </summary>
        private void openPopUpGuildApplyReleasedCompletion()
        {
            // Private, and called only from CancelGuildJoinRequest's success lambda.
            RalvizoSingletonMonoBehaviour<PopupManager>.Instance.MakePopup(null, Popup.GuildApplyReleasedCompletion, PopupManager.EnumTitle.Off);
        }

        /// <summary>
        /// ギルド作成ページへ遷移
        /// </summary>
        public void PageChangeGuildCreate()
        {
            SingletonMonoBehaviour<SoundManager>.Instance.Play(Sound.Main.Se_Ui_Select);
            // The model is the only parameter passed to the create page.
            object[] switchPageParameters = new object[] { guildModel };
            SingletonGameObjectComponent<PageSwitcher>.Instance.SwitchPage("GuildCreatePage", switchPageParameters);
        }

        /// <summary>
        /// チャットページへ遷移
        /// </summary>
        public void PageChangeChat()
        {
            SingletonMonoBehaviour<SoundManager>.Instance.Play(Sound.Main.Se_Ui_Select);
            SingletonGameObjectComponent<PageSwitcher>.Instance.SwitchPage("GuildChatPage");
        }

        /// <summary>
        /// ギルド検索
        /// </summary>
        public void SearchGuildData()
        {
            // The icon goes up first, so every branch below must hide it: the success lambda, the
            // error lambda and the empty-name branch each do.
            SingletonGameObjectComponent<LoadingWindow>.Instance.Show(LoadingWindow.LoadEffectType.LoadingIcon);

            var guildName = inputField.text;
            // Emoji text only raises a caution popup; the search still runs with the same name.
            if (EmojiLogic.IsChangedEmoji(guildName))
            {
                RalvizoSingletonMonoBehaviour<PopupManager>.Instance.MakePopup(null, Popup.EmojiCaution, PopupManager.EnumTitle.Off);
            }

            System.Action<GuildInfo[]> successSearchGuild = (GuildInfo[] res) =>
            {
                SingletonGameObjectComponent<LoadingWindow>.Instance.Hide(LoadingWindow.LoadEffectType.LoadingIcon);

                // A non-empty result rebuilds the list through createList. An empty result hides
                // all rows, shows the no-data title and the search header, and resets the pager to
                // zero items and hides it.
                if (res.Length >= 1)
                {
                    createList();
                }
                else
                {
                    guildListView.SetGuildListNotActive();
                    guildListView.NoDataTitle.SetActive(true);
                    guildListView.SearchResults();
                    guildListView.PagerInitialize();
                }
            };
            
            System.Action<AppResErrorContainer> errorSearchGuild = (AppResErrorContainer error) =>
            {
                SingletonGameObjectComponent<LoadingWindow>.Instance.Hide(LoadingWindow.LoadEffectType.LoadingIcon);
            };

            // A null or empty name sends no request, so only the loading icon is taken down.
            if (!string.IsNullOrEmpty(guildName))
            {
                SearchGuildData(guildName, successSearchGuild, errorSearchGuild);
            }
            else 
            {
                SingletonGameObjectComponent<LoadingWindow>.Instance.Hide(LoadingWindow.LoadEffectType.LoadingIcon);
            }
        }

        /// <summary>
        /// ギルド参加
        /// </summary>
        public void JoinGuild(GuildDataEntity guildData)
        {
            SingletonGameObjectComponent<LoadingWindow>.Instance.Show(LoadingWindow.LoadEffectType.LoadingIcon);

            // On success the completion popup opens, rows are hidden and the search box is cleared
            // before the move to the chat page.
            System.Action successJoinGuild = () =>
            {
                SingletonGameObjectComponent<LoadingWindow>.Instance.Hide(LoadingWindow.LoadEffectType.LoadingIcon);

                openPopUpGuildJoinCompletion();
                guildListView.SetGuildListNotActive();
                inputField.text = string.Empty;
                PageChangeChat();
            };
            
            // On error only the loading icon is hidden, and the screen stays as it was.
            System.Action<AppResErrorContainer> errorJoinGuild = (AppResErrorContainer error) =>
            {
                SingletonGameObjectComponent<LoadingWindow>.Instance.Hide(LoadingWindow.LoadEffectType.LoadingIcon);
            };

            JoinGuild(guildData, successJoinGuild, errorJoinGuild);
        }

        /// <summary>
        /// ギルド加入申請
        /// </summary>
        public void SendGuildJoinRequest(GuildDataEntity guildData)
        {
            SingletonGameObjectComponent<LoadingWindow>.Instance.Show(LoadingWindow.LoadEffectType.LoadingIcon);

            System.Action successAppJoinRequest = () =>
            {
                SingletonGameObjectComponent<LoadingWindow>.Instance.Hide(LoadingWindow.LoadEffectType.LoadingIcon);

                openPopUpGuildApplyCompletion();
                // Rebuilds the list from guildModel after the request, so its sections are chosen
                // again.
                createList();
            };
            
            System.Action<AppResErrorContainer> errorAppJoinRequest = (AppResErrorContainer error) =>
            {
                SingletonGameObjectComponent<LoadingWindow>.Instance.Hide(LoadingWindow.LoadEffectType.LoadingIcon);
            };

            SendGuildJoinRequest(guildData, successAppJoinRequest, errorAppJoinRequest);
        }

        /// <summary>
        /// ギルドジョイン申請キャンセル
        /// </summary>
        public void CancelGuildJoinRequest(GuildDataEntity guildData)
        {
            SingletonGameObjectComponent<LoadingWindow>.Instance.Show(LoadingWindow.LoadEffectType.LoadingIcon);

            System.Action success = () =>
            {
                SingletonGameObjectComponent<LoadingWindow>.Instance.Hide(LoadingWindow.LoadEffectType.LoadingIcon);
                openPopUpGuildApplyReleasedCompletion();
                // Like a request, a cancel ends by rebuilding the list so the section choice is
                // made again from guildModel.
                createList();
            };
            
            System.Action<AppResErrorContainer> errorCancelGuildJoinRequest = (AppResErrorContainer error) =>
            {
                SingletonGameObjectComponent<LoadingWindow>.Instance.Hide(LoadingWindow.LoadEffectType.LoadingIcon);
            };

            CancelGuildJoinRequest(guildData, success, errorCancelGuildJoinRequest);
        }

        /// <summary>
        /// ギルド名の絵文字絵チェック
        /// </summary>
        public void OnChangeGuildNameEmojiCheack(string text)
        {
            // The field's text is replaced with EmojiLogic.Convert's result, so the field shows
            // the converted name, and that is the text SearchGuildData later reads.
            inputField.text = EmojiLogic.Convert(text, 20, "*");
        }
    }
}
