/*
 * Drives the guild creation screen. It checks the name and description fields, reads the approval
 * type from the child a CenterOnChild carousel has centred, fills and opens the confirmation
 * popup, and sends the create request when that popup calls back into CreateGuildData. On success
 * it switches to the chat page and opens a completion popup. OnFinishArrow runs at Start and after
 * each carousel move to set which arrow button can be pressed. Input handlers keep the character
 * counters current and write EmojiLogic.Convert output back into the fields.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

namespace Ralvizo
{
	/// <summary>
	/// ギルドの作成コントローラ
	/// </summary>
	public class GuildCreateController : BaseGuildController
	{
#pragma warning disable 0649
		//--------------------------------------------------------------------------------
		/// <summary>
		/// Serialize properties
		//--------------------------------------------------------------------------------
		[SerializeField]
		private InputField inputFieldGuildName;
		[SerializeField]
		private InputField inputFieldGuildDescription;

		[SerializeField]
		private CenterOnChild centerOnChild;

		[SerializeField]
		private GameObject arrowLeft;

		[SerializeField]
		private GameObject arrowRight;

		[SerializeField]
		private Text guildName;

		[SerializeField]
		private Text guildDescription;

		/// <summary>
		/// Handed to PopupManager each time Show runs.
		/// </summary>
		public GameObject PopupInner;

		/// <summary>
		/// Groups the popup objects into one serialized block so they can all be assigned in the
		/// inspector.
		/// </summary>
		[Serializable]
		class PopupContents
		{
			public GameObject GuildCreateConfirmation;
			public GameObject GuildCreateCompletion;
			public GameObject GuildNameError;

			public GameObject EmojiCaution;
		}
		[SerializeField]
		private PopupContents Popup;

#pragma warning restore 0649

		void Start()
		{
			// The callback keeps the arrows in step after each carousel move; the direct call sets
			// their first state, since no move has finished yet.
			centerOnChild.onFinished = OnFinishArrow;
			OnFinishArrow();
		}

		//================================================================================
		/// <summary>
		/// Methods
		//================================================================================
		/// <summary>
		/// 画面表示時の処理
		/// </summary>
		/// <param name="parameters">Parameters.</param>
		public override void Show(object[] parameters = null) {
			base.Show (parameters);

			PopupManager.Instance.SetObjInner(PopupInner);

			// The loading icon stays up until onInitializedBaseController hides it.
			LoadingWindow.Instance.Show(LoadingWindow.LoadEffectType.LoadingIcon, null);
		}

		/// <summary>
		/// 必要なアセットのロードが終了した時のコールバック
		/// </summary>
		protected override void onInitializedBaseController () {

			LoadingWindow.Instance.Hide(LoadingWindow.LoadEffectType.LoadingIcon, null);
		}

		/// <summary>
		/// ギルドチャット画面へ遷移
		/// </summary>
		public void PageChangeChat() {
			SoundManager.Instance.Play(Sound.Main.Se_Ui_Select);
			PageSwitcher.Instance.SwitchPage("GuildChatPage");
		}

		/// <summary>
		/// ギルドの作成ボタンを押した時の処理
		/// </summary>
		public void OpenPopUpGuildCreateConfirmation()
		{
			var guildName = inputFieldGuildName.text;

			// 名前未入力チェック
			if (string.IsNullOrEmpty(guildName))
			{
				PopupManager.Instance.MakePopup(null, Popup.GuildNameError, PopupManager.EnumTitle.Off);
				// Returning here means no confirmation popup is filled or opened; a name made only
				// of spaces is not empty and passes this check.
				return;
			}

			var description = inputFieldGuildDescription.text;
			if (string.IsNullOrEmpty(description))
			{
				// This fixed default is what the confirmation popup shows and what is sent in the
				// request.
				description = "ギルド紹介文です。";
			}

			// Each carousel child must carry a GuildTypeValue, because the approval type is read
			// from whichever child is centred at the moment the button is pressed.
			GameObject guildApprovalObject = centerOnChild.targetObjTrans.gameObject;
			var guildApprovalType = guildApprovalObject.GetComponent<GuildTypeValue>().GuildType;

			// The view is filled before MakePopup so the popup opens already showing the current
			// values.
			Popup.GuildCreateConfirmation.GetComponent<GuildCreateConfirmationPopupView>().SetGuildCreateData(guildName, description, guildApprovalType); 
			PopupManager.Instance.MakePopup(null, Popup.GuildCreateConfirmation, PopupManager.EnumTitle.Off);

			// 新しく絵文字が入力された場合の注意表示出します
			if (EmojiLogic.IsChangedEmoji(guildName) || EmojiLogic.IsChangedEmoji(description))
			{
				// Made after the confirmation popup, and only when EmojiLogic.IsChangedEmoji is
				// true for the name or the description.
				PopupManager.Instance.MakePopup(null, Popup.EmojiCaution, PopupManager.EnumTitle.Off);
			}

		}

		private void openPopUpGuildCreateCompletion()
		{
			PopupManager.Instance.MakePopup(null, Popup.GuildCreateCompletion, PopupManager.EnumTitle.Off);
		}

		/// <summary>
		/// ギルドの作成リクエスト
		/// </summary>
		public void CreateGuildData(string guildName, string guildDescription, GuildCode.ApprovalType guildApprovalType)
		{
			// Both callbacks hide this icon. On failure nothing else happens, so the user stays on
			// this screen with their input kept.
			LoadingWindow.Instance.Show(LoadingWindow.LoadEffectType.LoadingIcon, null);

			Action onSuccess = () => {
				LoadingWindow.Instance.Hide(LoadingWindow.LoadEffectType.LoadingIcon, null);
				// The page switches first and the completion popup is made afterwards.
				PageChangeChat();
				openPopUpGuildCreateCompletion();
			};

			Action<AppResErrorContainer> onFailure = (err) => {
				LoadingWindow.Instance.Hide(LoadingWindow.LoadEffectType.LoadingIcon, null);
			};

			// Passes the two callbacks to the overload that takes them.
			CreateGuildData(guildName, guildDescription, guildApprovalType, onSuccess, onFailure);
		}


		/// <summary>
		/// ギルド検索画面へ遷移
		/// </summary>
		public void PageChangeGuildSearch() {
			SoundManager.Instance.Play(Sound.Main.Se_Ui_Select);

			// The current guildModel travels to the search page as its only parameter.
			object[] objParameters ={ guildModel };
			PageSwitcher.Instance.SwitchPage("GuildSearchPage", objParameters);
		}

		/// <summary>
		/// 入力内容をクリアする
		/// </summary>
		public void OnClickClearText() {
			inputFieldGuildName.text = string.Empty;
			inputFieldGuildDescription.text = string.Empty;
			centerOnChild.Back();
		}

		/// <summary>
		/// ギルド名の入力が行われた時に呼ばれるイベントハンドラ
		/// </summary>
		/// <param name="text"></param>
		public void ValueNameChange(string text) {
			// The count is string.Length, so it counts UTF-16 code units: "abc" shows 3/10, and a
			// character stored as a surrogate pair counts as 2.
			guildName.text = "<size=14><color=#ffff00ff>" + text.Length.ToString() + "</color></size>/10文字";
		}

		/// <summary>
		/// ギルドの概要の入力が行われた時に呼ばれるイベントハンドラ
		/// </summary>
		/// <param name="text"></param>
		public void ValueDescriptionChange(string text) {
			guildDescription.text = "<size=14><color=#ffff00ff>" + text.Length.ToString() + "</color></size>/100文字";
		}
			
		/// <summary>
		/// 承認の方式を変更に使う矢印の表示切り替え
		/// </summary>
		public void OnFinishArrow() {

			GameObject guildApprovalObject = centerOnChild.targetObjTrans.gameObject;
			var guildApprovalType = guildApprovalObject.GetComponent<GuildTypeValue>().GuildType;

			// When the centred item is Approval, only the left arrow works; for any other type,
			// only the right arrow works.
			if (guildApprovalType == GuildCode.ApprovalType.Approval) {
				arrowLeft.GetComponent<Button> ().interactable = true;
				arrowRight.GetComponent<Button> ().interactable = false;
			} else {
				arrowLeft.GetComponent<Button> ().interactable = false;
				arrowRight.GetComponent<Button> ().interactable = true;
			}
		}

		public void OnChangeGuildNameEmojiCheack(string text)
		{
			// The converted text replaces the field contents; 20 here and 200 for the description
			// are the values passed to Convert.
			inputFieldGuildName.text = EmojiLogic.Convert(text, 20, "*");
		}

		public void OnChangeGuildDescriptionEmojiCheack(string text)
		{
			inputFieldGuildDescription.text = EmojiLogic.Convert(text, 200, "*");
		}
	}
}
