/*
 * Edits the player's guild name, description and approval type. Once the base controller has
 * finished initializing, setGuildData copies the guild's current values into the input fields and
 * moves the CenterOnChild selector to the matching approval entry. OnFinishArrow keeps the two
 * arrow buttons in step with whichever entry is centered. The confirm button checks the inputs,
 * reads the centered entry's GuildTypeValue and opens a confirmation popup built from them.
 * UpdateGuildData sends the change and, on success, reloads the fields from guildModel and shows a
 * completion popup.
 */
using UnityEngine;
using UnityEngine.UI;
using Ralvizo;
using System;
using Lorroren.Common;
using Lorroren.Localize;

namespace Ralvizo
{
	//-------------------------- ギルド情報画面 --------------------------
	public class GuildInfoController : BaseGuildController {
		//=============================Var=============================
		#region 変数
		[SerializeField]
		private InputField inputFieldGuildName;               // InputField（ギルド名）
		[SerializeField]
		private InputField inputFieldGuildDescription;        // InputField（ギルド紹介文）
		[SerializeField]
		private CenterOnChild centerOnChild;                  // CenterOnChild
		[SerializeField]
		private GameObject arrowLeft;                         // 矢印（左）
		[SerializeField]
		private GameObject arrowRight;                        // 矢印（右）
		[SerializeField]
		private Text guildName;                               // ギルド名
		[SerializeField]
		private Text guildDescription;                        // ギルド紹介文
		public GameObject PopupInner;                         // ポップアップ透過inner
		/// <summary>
		/// Hold the name and description as they were when the confirmation popup was last opened.
		/// </summary>
		private string guildNameData;                         // ギルド名
		private string guildDescriptionData;                  // ギルド紹介文
		private string guildTypeData;                         // ギルドタイプ

		// Guild系で使用する全てのポップアップのプレハブ
		[SerializeField]
		private PopupContents Popup;
		/// <summary>
		/// Serializable so the nested popup prefab references can be assigned in the Inspector.
		/// </summary>
		[System.Serializable]
		private class PopupContents {
			public GameObject GuildInfoChangeConfirmation;  // ギルド情報変更確認
			public GameObject GuildInfoChangeCompletion;    // ギルド情報変更完了
			public GameObject GuildNameError;               // ギルド名未入力エラー
			public GameObject EmojiCaution;					// 絵文字検出アラート
		}
		#endregion

		//=============================Method=============================

		//=============================Unity=============================
		// 起動時
		private void Start () {
			// The callback is registered and then called once, so the arrows match the entry
			// centered at start before any scroll has finished.
			centerOnChild.onFinished = OnFinishArrow;
			OnFinishArrow();
		}

		//=============================Override=============================
		// 表示した時
		public override void Show (object[] parameters = null) {
			base.Show(parameters);
			// The loading icon stays up until onInitializedBaseController hides it, after the base
			// class has prepared guildModel.
			LoadingWindow.Instance.Show(LoadingWindow.LoadEffectType.LoadingIcon);
		}

		// Controllerの初期化完了時処理
		protected override void onInitializedBaseController() {
			setGuildData(guildModel);
			LoadingWindow.Instance.Hide(LoadingWindow.LoadEffectType.LoadingIcon);
		}

		//=============================ボタン/ボタンに係る処理=============================
		// ギルドデータのセット
		private void setGuildData(GuildModel guildModel) {
			inputFieldGuildName.text = guildModel.MyGuildData.GuildName;
			// The stored description goes through the localization lookup before it is shown; the
			// name is shown as stored.
			inputFieldGuildDescription.text = T.Get().GetString(guildModel.MyGuildData.GuildDescription);
			// Any type other than Approval moves the selector Back, and Approval moves it Next.
			// OnFinishArrow relies on the same pairing: with Approval centered, only the left
			// arrow is usable.
			if (guildModel.MyGuildData.GuildApprovalType != GuildCode.ApprovalType.Approval)
				centerOnChild.Back();
			else
				centerOnChild.Next();
		}

		// ギルド情報変更確認ポップアップを開く
		public void OpenPopUpGuildInfoChangeConfirmation() {
			guildNameData = inputFieldGuildName.text;
			// A null or empty name stops here with the error popup, and no confirmation popup is
			// made.
			if (string.IsNullOrEmpty(guildNameData)) {
				PopupManager.Instance.MakePopup(null, Popup.GuildNameError);
				return;
			}
			guildDescriptionData = inputFieldGuildDescription.text;
			// An empty description is not an error; a fixed default text replaces it.
			if (string.IsNullOrEmpty(guildDescriptionData)) {
				guildDescriptionData = "ギルド紹介文です。";
			}
			GameObject targetObjTrans = centerOnChild.targetObjTrans.gameObject;
			GuildCode.ApprovalType resGuildType = targetObjTrans.GetComponent<GuildTypeValue>().GuildType;
			// The values are set on the confirmation popup's view before MakePopup is called with
			// that same object.
			Popup.GuildInfoChangeConfirmation.GetComponent<GuildInfoChangeConfirmationPopupView>().Initialize(guildNameData, guildDescriptionData, resGuildType);
			PopupManager.Instance.MakePopup(null, Popup.GuildInfoChangeConfirmation);
			// The emoji caution popup is made after the confirmation popup, and only when
			// EmojiLogic.IsChangedEmoji returns true for the name or the description.
			if (EmojiLogic.IsChangedEmoji(guildNameData) || EmojiLogic.IsChangedEmoji(guildDescriptionData))
			{
				PopupManager.Instance.MakePopup(null, Popup.EmojiCaution);
			}
		}

		// ギルド情報変更完了ポップアップを開く
		private void openPopUpGuildInfoChangeCompletion() {
			PopupManager.Instance.MakePopup(null, Popup.GuildInfoChangeCompletion);
		}

		//=============================入力欄に関する処理=============================
		// クリアボタンを押下した場合、元のデータをセット
		public void OnClickClearText() {
			setGuildData(guildModel);
		}

		// ギルド名入力欄に入力した文字数を取得
		public void ValueNameChange(string text) {
			// Shows the current length against 10. For example, "abc" gives
			// <size=14><color=#ffff00ff>3</color></size>/10文字. Length counts UTF-16 code units,
			// not visible characters.
			guildName.text = "<size=14><color=#ffff00ff>" + text.Length + "</color></size>/10文字";
		}

		// ギルド紹介文入力欄に入力した文字数を取得
		public void ValueDescriptionChange(string text) {
			guildDescription.text = "<size=14><color=#ffff00ff>" + text.Length + "</color></size>/100文字";
		}

		// 矢印の表示非表示切り替え
		public void OnFinishArrow() {
			GameObject targetObjTrans = centerOnChild.targetObjTrans.gameObject;
			GuildCode.ApprovalType resGuildType = targetObjTrans.GetComponent<GuildTypeValue>().GuildType;
			// Approval centered enables only the left arrow; any other type enables only the right
			// arrow.
			if (resGuildType == GuildCode.ApprovalType.Approval) {
				arrowLeft.GetComponent<Button>().interactable = true;
				arrowRight.GetComponent<Button>().interactable = false;
			} else {
				arrowLeft.GetComponent<Button>().interactable = false;
				arrowRight.GetComponent<Button>().interactable = true;
			}
		}

		//=============================APIに関わる処理=============================
		public void UpdateGuildData(string guildName, string guildDescription, GuildCode.ApprovalType guildApprovalType) {
			LoadingWindow.Instance.Show(LoadingWindow.LoadEffectType.LoadingIcon);
			// On success the fields are reloaded from guildModel, so they show what the model
			// holds after the update, and then the completion popup opens.
			System.Action onSuccess = () => {
				LoadingWindow.Instance.Hide(LoadingWindow.LoadEffectType.LoadingIcon);
				setGuildData(guildModel);
				openPopUpGuildInfoChangeCompletion();
			};
			// On failure only the loading icon is hidden; the inputs keep what the user typed.
			System.Action<AppResErrorContainer> onFailing = delegate(AppResErrorContainer err) {
				LoadingWindow.Instance.Hide(LoadingWindow.LoadEffectType.LoadingIcon);
			};
			// Calls the overload that takes the two callbacks; this method adds only the loading
			// icon and the follow-up steps.
			UpdateGuildData(guildName, guildDescription, guildApprovalType, onSuccess, onFailing);
		}
		#region Override
		// 戻るボタンによるバック処理を差動に書き換え、前のページに戻る挙動を変更
		public override void BackPage() {
			// While any app error popup exists, the back action does nothing.
			if(FindObjectsOfType<AppErrorPopupController>().Length > 0){
				return;
			}
			// 全てのポップアップを閉める
			for (int i = PopupManager.Instance.objListViewingPopup.Count; i > 0; i--) {
				// Walks the viewing list from the last entry down and closes each active popup, so
				// the indexes still to visit stay valid if closing removes entries.
				if(PopupManager.Instance.objListViewingPopup[i - 1].GetComponent<PopupInner>().isActiveAndEnabled){
					PopupManager.Instance.objListViewingPopup[i - 1].GetComponent<PopupInner>().ClosePopup();
				}
			}
			// 操作音を鳴らす
			SoundManager.Instance.Play(Sound.Main.Se_Ui_Decide);
			// ギルドトップページへ遷移
			object[] parameters = new object[] { guildModel };
			// Returns to GuildSettingPage with guildModel as its only parameter.
			PageSwitcher.Instance.SwitchPage("GuildSettingPage", parameters);
		}
		#endregion

		public void OnChangeGuildNameEmojiCheack(string text)
		{
			// Passes the typed name through EmojiLogic.Convert with 20 and "*", then writes the
			// result back into the same field.
			inputFieldGuildName.text = EmojiLogic.Convert(text, 20, "*");
		}

		public void OnChangeGuildDescriptionEmojiCheack(string text)
		{
			// Same as for the name, but with 200 and "*", writing back into the description field.
			inputFieldGuildDescription.text = EmojiLogic.Convert(text, 200, "*");
		}
	}
}
