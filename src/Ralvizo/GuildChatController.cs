/*
 * Drives the guild chat page. On Show it registers the popup container, shows a loading icon and
 * asks InGameChat for the guild room. Once the base controller reports initialization, it fills
 * the guild header and join-request badge and, for joined members, fetches the user's rooms. If no
 * guild room exists it registers one and refetches, with retryCount bounding the attempts, then
 * requests room messages. The remaining methods open detail, member, resignation and battle popups
 * from the PopupContents prefabs, switch pages, and run resignation and a manual reload, pairing a
 * loading icon show with a hide.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Ralvizo;
using Lorroren;
using Lorroren.Common;
using UnityEngine;
using UnityEngine.UI;

namespace Ralvizo
{
	//--------------------------------------------------------------------------------
	//--------------------------------------------------------------------------------
	public class GuildChatController : BaseGuildController
	{
		public GameObject PopupInner;
		[SerializeField]
		private GuildChatGuildInfoView guildChatGuildInfoView;
		[SerializeField]
		private GameObject badgeIcon;
		[SerializeField]
		private Text badgeText;
		[SerializeField]
		private GameObject chantSendButton;
		[SerializeField]
		private GameObject chatSendUnity;

		[SerializeField]
		private PopupContents Popup;
		[Serializable]
		private class PopupContents
		{
			public GameObject GuildDetail;
			public GameObject MemberDetail;
			public GameObject GuildSecessionConfirmation;
			public GameObject GuildSecessionCompletion;
			public GameObject BattleRoomCreate;
		}
		public GuildDataRecord guildDataRecord;
		/// <summary>
		/// Refetches allowed after registering a missing guild room. It is reset to 1 before each
		/// initial room fetch.
		/// </summary>
		[SerializeField]
		private int retryCount;
		//--------------------------------------------------------------------------------
		public override void Show(object[] parameters = null)
		{
			base.Show(parameters);
			RalvizoSingletonMonoBehaviour<PopupManager>.Instance.SetObjInner(PopupInner);

			SingletonGameObjectComponent<LoadingWindow>.Instance.Show(LoadingWindow.LoadEffectType.LoadingIcon, null);
			InGameChat.Instance.GetGuildRoom(null);
		}

		protected override void onInitializedBaseController()
		{
			initialize();
			// Hides the loading icon shown in Show.
			SingletonGameObjectComponent<LoadingWindow>.Instance.Hide(LoadingWindow.LoadEffectType.LoadingIcon, null);
			
			if (guildModel.MyJoinStatus == GuildCode.JoinStatus.Joined)
			{
				retryCount = 1;
				 InGameChat.Instance.GetUserRooms(OnRoomsFetched);
			}
		}

		private void OnRoomsFetched(List<ChatRoomDataRecord> guilds, List<ChatRoomDataRecord> directs)
		{
			// Example with retryCount 1: no guild room is found, so one is registered, and its
			// callback refetches and drops the count to 0. If that fetch still finds none, a
			// second registration's callback skips the refetch and leaves the count at -1.
			if (guildModel.MyJoinStatus == GuildCode.JoinStatus.Joined && guilds.Count == 0)
			{
				Action callback = () =>
				{
					if (retryCount > 0)
					{
						InGameChat.Instance.GetUserRooms(OnRoomsFetched);
					}

					retryCount--;
				};

				// Room id 0 is sent with the new room; the guild id and guild room type identify
				// it.
				ChatRoomDataRecord room = new ChatRoomDataRecord();
				room.chatRoomDataId = 0;
				room.guildDataId = guildModel.MyGuildData.GuildDataId;
				room.roomType = (short)EnumChatCategory.Guild;
				InGameChat.Instance.RegisterRoom(room, callback);
			}

			// Messages are requested on every fetch, even before a pending registration callback
			// has run.
			InGameChat.Instance.GetRoomMessages();
		}

		private void initialize()
		{
			guildChatGuildInfoView.SetGuildInfo(guildModel);
			setIconBadge(guildModel);
		}
		private void setIconBadge(GuildModel guildModel)
		{
			// The badge shows the pending join request count only for roles other than Member that
			// have received requests; otherwise it is hidden.
			if (guildModel.MyRole != GuildCode.RoleType.Member)
			{
				if (guildModel.ExistsReceivedJoinRequestDatad)
				{
					badgeIcon.SetActive(true);
					badgeText.text = guildModel.ReceivedJoinRequestDataList.Count().ToString();
				}
				else
				{
					badgeIcon.SetActive(false);
				}
			}
			else
			{
				badgeIcon.SetActive(false);
			}
		}

		//--------------------------------------------------------------------------------
		public void OpenPopUpGuildDetail()
		{
			// The detail view is filled before the popup opens, and its scroll is reset to the top
			// after it opens.
			Popup.GuildDetail.GetComponent<GuildChatDetailPopupView>().Initialize(guildModel);
			RalvizoSingletonMonoBehaviour<PopupManager>.Instance.MakePopup("ギルド詳細", Popup.GuildDetail);
			Popup.GuildDetail.GetComponent<GuildChatDetailPopupView>().SetScrollRect();
		}

		//--------------------------------------------------------------------------------
		public void OpenPopUpUserInfo(GuildUserDataEntity memberData)
		{
			Popup.MemberDetail.GetComponent<GuildCommonMemberDetailPopupView>().SetUIUser(memberData);
			RalvizoSingletonMonoBehaviour<PopupManager>.Instance.MakePopup("ユーザー詳細", Popup.MemberDetail);
		}

		//--------------------------------------------------------------------------------
		public void OpenPopUpGuildSecessionConfirmation()
		{
			RalvizoSingletonMonoBehaviour<PopupManager>.Instance.MakePopup(null, Popup.GuildSecessionConfirmation, PopupManager.EnumTitle.Off);
		}
		//--------------------------------------------------------------------------------
		private void openPopUpGuildSecessionCompletion()
		{
			RalvizoSingletonMonoBehaviour<PopupManager>.Instance.MakePopup(null, Popup.GuildSecessionCompletion, PopupManager.EnumTitle.Off);
		}

		//--------------------------------------------------------------------------------
		public void OpenPopUpBattleRoomCreate()
		{
			var onlineBattleMst = RalvizoSingletonMonoBehaviour<BattleEntryCommonModel>.Instance.GetOnlineBattleMst(BattleOnlineType.Free);
			// The popup needs both the free online battle master and its stage master. If either
			// lookup returns null, an error is logged and no popup opens.
			if (onlineBattleMst != null)
			{
				var stageMst = RalvizoSingletonMonoBehaviour<BattleEntryCommonModel>.Instance.GetStageMst(onlineBattleMst.stageMstId);
				if (stageMst != null)
				{
					Popup.BattleRoomCreate.GetComponent<GuildChatBattleRoomCreatePopupView>().Initialize(onlineBattleMst, stageMst);
					RalvizoSingletonMonoBehaviour<PopupManager>.Instance.MakePopup("バトル募集", Popup.BattleRoomCreate);
				} else {
					Debug.LogError("ステージマスタが取得できません。");
				}
			} else {
				Debug.LogError("バトルマスタが取得できません。");
			}
		}

		//--------------------------------------------------------------------------------
		public void ResignGuild()
		{
			SingletonGameObjectComponent<LoadingWindow>.Instance.Show(LoadingWindow.LoadEffectType.LoadingIcon, null);

			// On success the loading icon is hidden, the page switches to guild search, and then
			// the completion popup opens. On error only the loading icon is hidden.
			Action callback = () => 
			{
				SingletonGameObjectComponent<LoadingWindow>.Instance.Hide(LoadingWindow.LoadEffectType.LoadingIcon, null);
				PageChangeGuildSearch();
				openPopUpGuildSecessionCompletion();
			};
			Action<AppResErrorContainer> errorCallback = (AppResErrorContainer error) => 
			{ 
				SingletonGameObjectComponent<LoadingWindow>.Instance.Hide(LoadingWindow.LoadEffectType.LoadingIcon, null);
			};

			ResignGuild(callback, errorCallback);

			// The footer count is reset right after the request starts, without waiting for its
			// result.
			if (RalvizoSingletonMonoBehaviour<FooterManager>.Instance != null)
			{
				RalvizoSingletonMonoBehaviour<FooterManager>.Instance.ResetNewMessageCount();
			}
		}



		//--------------------------------------------------------------------------------
		public void PageChangeGuildSearch()
		{
			SoundManager.Instance.Play(Sound.Main.Se_Ui_Select);
			PageSwitcher.Instance.SwitchPage("GuildSearchPage", null);
		}

		//--------------------------------------------------------------------------------
		public void PageChangeGuildSetting()
		{
			SoundManager.Instance.Play(Sound.Main.Se_Ui_Select);
			// The guild model is passed as the only page parameter.
			var parameter = new object[] { guildModel };
			PageSwitcher.Instance.SwitchPage("GuildSettingPage", parameter);
		}

		public void OnClickReload(){
			StartCoroutine(waitForSeconds());
		}

		private IEnumerator waitForSeconds()
		{
			// The loading icon stays for a fixed half second, whenever the message request
			// finishes.
			SingletonGameObjectComponent<LoadingWindow>.Instance.Show(LoadingWindow.LoadEffectType.LoadingIcon, null);
			InGameChat.Instance.GetRoomMessages();

			yield return new WaitForSeconds(0.5f);
			SingletonGameObjectComponent<LoadingWindow>.Instance.Hide(LoadingWindow.LoadEffectType.LoadingIcon, null);
		}

		private void setMsgSendButtonForUnity()
		{
			chatSendUnity.SetActive(true);
			chantSendButton.SetActive(false);
		}
	}

}
