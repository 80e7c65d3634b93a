/*
 * Runs the page where the guild master hands the master role to another member. Show registers the
 * popup inner, hides the list's no-data title and shows the loading icon. Once the base controller
 * has prepared guildModel, the member list and the count labels are filled from it and the icon is
 * hidden. A row's button calls OpenPopUpMasterChangeConfirmation, and that popup calls back into
 * DelegateRoleMaster. On success the page switches to the guild chat and the completion popup
 * opens.
 */
using UnityEngine;
using UnityEngine.UI;
using Ralvizo;
using System;
using Lorroren.Localize;
using Lorroren.Common;

namespace Ralvizo
{
	//-------------------------- ギルド権限交代 --------------------------
	public class GuildMasterChangeController : BaseGuildController
	{
		//=============================Var=============================
		#region 変数
		public GameObject PopupInner;       // ポップアップ透過inner
		[SerializeField]
		private GuildMasterChangeListView guildMasterChangeListView;
		[SerializeField]
		private Text guildMemberTotalNum;
		[SerializeField]
		private Text guildMemberTotalMaxNum;
		// ページ内で生成する全てのポップアップのプレハブ
		[SerializeField]
		private PopupContents Popup;
		[System.Serializable]
		private class PopupContents {
			public GameObject MasterChangeConfirmation; //マスター交代の確認
			public GameObject MasterChangeCompletion;   //マスター交代完了
		}
		#endregion


		//=============================Method=============================

		//=============================Override=============================
		//表示した時
		public override void Show(object[] parameters = null) {
			base.Show(parameters);
			// Registers this page's PopupInner with PopupManager before any popup on this page is
			// made.
			PopupManager.Instance.SetObjInner(this.PopupInner);
			// Hidden while loading; the list view's Initialize shows it again only when the member
			// list is empty.
			guildMasterChangeListView.NoDataTitle.SetActive(false);
			LoadingWindow.Instance.Show(LoadingWindow.LoadEffectType.LoadingIcon);
		}

		// Controllerの初期化完了時処理
		//親クラスで色々初期化してるのでそれのあと
		protected override void onInitializedBaseController() {
			createList();
			LoadingWindow.Instance.Hide(LoadingWindow.LoadEffectType.LoadingIcon);
		}

		// List作成
		void createList() {
			// The list view reads OtherUserDataList from guildModel, and the labels below read
			// MemberNum and MaxMember.
			guildMasterChangeListView.Initialize(guildModel);
			setGuildMemberData();
		}

		//ギルドメンバー数情報
		void setGuildMemberData() {
			guildMemberTotalNum.text = guildModel.MyGuildData.MemberNum.ToString();
			guildMemberTotalMaxNum.text = guildModel.MyGuildData.MaxMember.ToString();
		}
		//=============================ボタン/ボタンに係る処理=============================

		/// <summary>
					/// マスター交代確認ポップアップを開く
					/// </summary>
		public void OpenPopUpMasterChangeConfirmation(GuildUserDataEntity memberData) {
			// The member is set on the popup's view before the popup is made, so its confirm
			// button sends this member.
			Popup.MasterChangeConfirmation.GetComponent<GuildMasterChangeConfirmationView>().Initialize(memberData);
			PopupManager.Instance.MakePopup(null, Popup.MasterChangeConfirmation);
		}

		/// <summary>
					/// マスター交代完了ポップアップを開く
					/// </summary>
		void openPopUpMasterChangeCompletion() {
			PopupManager.Instance.MakePopup(null, Popup.MasterChangeCompletion);
		}

		//=============================ページ遷移に関わる処理=============================

		//チャット画面へ移動
		public void PageChangeChat()
		{
			SoundManager.Instance.Play(Sound.Main.Se_Ui_Select);
			PageSwitcher.Instance.SwitchPage("GuildChatPage");
		}

		//=============================APIに関わる処理=============================
		// マスター交代処理
		public void DelegateRoleMaster(GuildUserDataEntity memberData) {
			LoadingWindow.Instance.Show(LoadingWindow.LoadEffectType.LoadingIcon);
			// On success the loading icon is hidden first, then the page switches to chat, and
			// only after that is the completion popup made.
			System.Action onSuccess = delegate {
				LoadingWindow.Instance.Hide(LoadingWindow.LoadEffectType.LoadingIcon);
				//チャット画面へ移行
				PageChangeChat();
				// マスター交代完了ポップアップを開く
				openPopUpMasterChangeCompletion();
			};
			//エラーをハンドル
			System.Action<AppResErrorContainer> onFailing = delegate(AppResErrorContainer error) {
				// Failure only hides the loading icon, and the user stays on this page.
				LoadingWindow.Instance.Hide(LoadingWindow.LoadEffectType.LoadingIcon);
			};
			// Calls the overload that takes the success and failure callbacks.
			DelegateRoleMaster(memberData, onSuccess, onFailing);
		}
		#region Override
		// 戻るボタンによるバック処理を差動に書き換え、前のページに戻る挙動を変更
		public override void BackPage() {
			// While an app error popup exists, back does nothing.
			if(FindObjectsOfType<AppErrorPopupController>().Length > 0){
				return;
			}
			// 全てのポップアップを閉める
			for (int i = PopupManager.Instance.objListViewingPopup.Count; i > 0; i--) {
				// Closes active popups from the last one down, so the remaining indexes stay valid
				// if entries are removed.
				if(PopupManager.Instance.objListViewingPopup[i - 1].GetComponent<PopupInner>().isActiveAndEnabled){
					PopupManager.Instance.objListViewingPopup[i - 1].GetComponent<PopupInner>().ClosePopup();
				}
			}
			// 操作音を鳴らす
			SoundManager.Instance.Play(Sound.Main.Se_Ui_Decide);
			// Sets every row in the list grid to zero scale before the page is switched.
			guildMasterChangeListView.InitializeScale();
			// ギルドトップページへ遷移
			object[] parameters = new object[] { guildModel };
			// Goes back to GuildSettingPage with guildModel as the parameter.
			PageSwitcher.Instance.SwitchPage("GuildSettingPage", parameters);
		}
		#endregion
	}
}
