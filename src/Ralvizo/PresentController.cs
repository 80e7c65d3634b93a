/*
 * Runs the present box page. On show it fetches new presents from the server, then has
 * PresentLineList draw the first page. It receives presents one at a time or as a batch and
 * reports each outcome in a popup. The batch button's interactable flag works as a busy lock: each
 * receipt path clears it before calling PresentService.receivePresentData, and the close or error
 * callbacks set it again. Single receipt, history and back all check this flag before acting.
 * Popup texts are written into the serialized popup parts before PopupManager.MakePopup opens
 * them, and the OK callbacks remove the received rows from PresentLineList and redraw its pager.
 */
namespace Ralvizo
{
	using UnityEngine;
	using System;
	using Lorroren.Common;
	using UnityEngine.UI;
	using System.Linq;

	/// <summary>
	/// プレゼントのコントローラークラス
	/// </summary>
	public class PresentController : PageRoot
	{
		/// <summary>
		/// Message domain passed to every TextUtilty lookup in this class; codes such as "1000",
		/// "1002" or "1011" pick entries inside this domain.
		/// </summary>
		public static readonly string PRESENT_DOMAIN = "present";

		public PresentLineList PresentLineList;							// プレゼントリストオブジェクト
		public GameObject ObjHeader;									// ヘッダ
		public GameObject ObjFooter;									// フッタ
		/// <summary>
		/// Handed to PopupManager.SetObjInner each time Show runs, ahead of any MakePopup call made
		/// from this page.
		/// </summary>
		public GameObject PupupInner;           						// ポップアップ
		public Button ButtonAllReceive;									// 一括受取ボタン
		public Toggle ToggleExceptUnit;									// 獲得した摩耶アイコンを除くトグル
		public Text PresentBoxTitleText;								// プレゼントBOXタイトルテキスト
		public Text ExceptUnitAllReceiptText;							// 獲得したマヤを除く一括受取りトグル横のテキスト
		public Text AllReceiptButtonText;								// 一括受け取りボタンのテキスト

		/// <summary>
		/// プレゼント受取確認ポップアップのパーツ
		/// </summary>
		[SerializeField]
		public ReceiptConfirmation PopupReceiptCompletion;

		/// <summary>
		/// プレゼント一括受取確認ポップアップのパーツ
		/// </summary>
		[SerializeField]
		public AllReceiptConfirmation PopupAllReceiptConfirmation;

		/// <summary>
		/// プレゼント一括受取確認ポップアップのパーツ
		/// </summary>
		[SerializeField]
		public AllReceiptCompletion PopupAllReceiptCompletion;

		/// <summary>
		/// プレゼントLIST0件ポップアップのパーツ
		/// </summary>
		[SerializeField]
		public NoReceiptCompletion PopupNoReceiptCompletion;

		#region Public Methods

		/// <summary>
		/// 表示処理
		/// </summary>
		/// <param name="parameters">引数</param>
		public override void Show(object[] parameters = null)
		{
			// The base page show runs first, then BGM and the popup container are set, so both are
			// in place before the server calls below.
			base.Show();
			SingletonMonoBehaviour<SoundManager>.Instance.Play(Sound.Main.Bgm_Main);
			RalvizoSingletonMonoBehaviour<PopupManager>.Instance.SetObjInner(this.PupupInner);

			// ヘッダ、フッタは閉じの動きに合わせて表示だけ消す
			this.ObjHeader.SetActive(false);
			this.ObjFooter.SetActive(false);

			// The loading overlay goes on before the server round trip; nothing in this method
			// turns it off again.
			RalvizoSingletonMonoBehaviour<PopupManager>.Instance.SetActiveLoading(true, false);
			PresentService.getOldestPresentDataId(oldestPresentDataIdSelectRes => {
				// A positive oldest id means the server reports presents and a fetch is made
				// first; zero or less skips the fetch and goes straight to the list display.
				if (oldestPresentDataIdSelectRes.oldestPresentDataId > 0) {
					var latestPresentDataId = 0L;
					var presentDataAccess = new PresentDataAccess();
					// The starting id for GetNewPresentData depends on whether any presents are
					// already stored locally.
					if (presentDataAccess.GetPresentDataListCount() > 0) {
						// With stored rows, the id of the newest stored present becomes the
						// starting id.
						var latestPresentData = presentDataAccess.GetLatestPresentData();
						latestPresentDataId = latestPresentData.presentDataId;
					} else {
						// With no stored rows, the starting id is one below the server's oldest
						// id. For example, an oldest id of 120 passes 119 to GetNewPresentData.
						latestPresentDataId = oldestPresentDataIdSelectRes.oldestPresentDataId - 1;
					}
					// The response value is never read; its arrival only triggers the first-page
					// display, with the same (true, false, false) flags as the branch that skips
					// the fetch.
					PresentService.GetNewPresentData(latestPresentDataId, newPresentDataSelectRes => {
						// プレゼントBOX画面表示
						StartCoroutine(PresentLineList.PageSwitchPresentList(true, false, false));
					});
				} else {
					// プレゼントBOX画面表示
					StartCoroutine(PresentLineList.PageSwitchPresentList(true, false, false));
				}
			});
		}

		/// <summary>
		/// プレゼント受け取りボタン押下時にプレゼント受取完了ポップアップを表示する
		/// </summary>
		/// <param name="model">ボタンのコンポーネント等</param>
		public void OpenPopUpReceiptCompletion(PresentLineButtonModel model)
		{
			// プレゼント受取中の操作を無効
			if (!this.ButtonAllReceive.interactable) {
				// A cleared batch button means a receipt is already running, so this tap is
				// dropped.
				return;
			}
			// Locks the batch button and this row's button together. The batch button's flag is
			// what the guard above tests, so repeated taps are ignored until a callback unlocks
			// it.
			this.SetNotInteractableButton(false, this.ButtonAllReceive, model.objPresentList.GetComponent<Button>());
			RalvizoSingletonMonoBehaviour<PopupManager>.Instance.SetActiveLoading(true, false);
			
			// A single receipt still goes through the list-based receive API, sending a
			// one-element id array.
			var presentDataIdList = new long[]{model.PresentData.presentDataId};
			// プレゼント受取中の操作エラー時
			Action closeButtonOnClickAction = () => {
				OnClickReceiptCompletionOKButton(model);
				this.SetNotInteractableButton(true, ButtonAllReceive, model.objPresentList.GetComponent<Button>());
			};
			// Same unlock, but the null model makes OnClickReceiptCompletionOKButton skip the row
			// removal and the pager redraw.
			Action errorOnClickAction = () => {
				OnClickReceiptCompletionOKButton(null);
				this.SetNotInteractableButton(true, ButtonAllReceive, model.objPresentList.GetComponent<Button>());
			};
			
			PresentService.receivePresentData(
				presentDataIdList, 
				presentDataReceiveRes => {
					// The popup texts and view are filled in before MakePopup, so the popup opens
					// with the result already shown.
					this.setPresentDataReceiveRes(presentDataReceiveRes, model);
					RalvizoSingletonMonoBehaviour<PopupManager>.Instance.SetActiveLoading(false, false);
					RalvizoSingletonMonoBehaviour<PopupManager>.Instance.MakePopup(null, this.PopupReceiptCompletion.objPupup, PopupManager.EnumTitle.Off, closeButtonOnClickAction);
				},
				error => {
					// On failure only the two buttons are unlocked here, so the player can tap
					// again.
					this.SetNotInteractableButton(true, this.ButtonAllReceive, model.objPresentList.GetComponent<Button>());
				},
				closeButtonOnClickAction,
				errorOnClickAction
			);
		}
		
		/// <summary>
		/// DBから読み込んだ受け取り完了時のプレゼント一覧情報を用いてポップアップに表示するテキスト等の情報を設定する
		/// </summary>
		/// <param name="presentDataReceiveRes">DBから読み込んだ受け取り完了時のプレゼント一覧情報</param>
		/// <param name="model">ボタンのコンポーネント等</param>
		private void setPresentDataReceiveRes(PresentDataReceiveRes presentDataReceiveRes, PresentLineButtonModel model)
		{
			// プレゼントが受取可能なプレゼントの場合のテキスト
			this.PopupReceiptCompletion.titleText.text = TextUtilty.GetMsgTitle(PRESENT_DOMAIN, "1000");
			// Starts from the success title and body, then overwrites them below for the cases
			// that differ.
			this.PopupReceiptCompletion.contentsText.text = TextUtilty.GetMsgBody(PRESENT_DOMAIN, "1000");
			this.PopupReceiptCompletion.objPupup.GetComponent<ReceiptCompletionPopupView>().SetUI(model);
			
			// プレゼントの受取ができなかったプレゼントの場合のテキスト
			if (presentDataReceiveRes.receivedPresentDataRecordList.Count() <= 0)
			{
				// An empty received list means nothing was received, so both title and body switch
				// to code 1002 and the medal/gold text is never applied.
				this.PopupReceiptCompletion.titleText.text = TextUtilty.GetMsgTitle(PRESENT_DOMAIN, "1002");
				this.PopupReceiptCompletion.contentsText.text = TextUtilty.GetMsgBody(PRESENT_DOMAIN, "1002");
			}
			else if (model.PresentData.presentType == PresentLineList.PRESENT_TYPE_MEDAL || 
			         model.PresentData.presentType == PresentLineList.PRESENT_TYPE_GOLD)
			{
				// マダル、ゴールド受取り時のテキスト
				this.PopupReceiptCompletion.contentsText.text = TextUtilty.GetMsg(PRESENT_DOMAIN, "1000");
			}
			// The header coin display changes only when the response reports a positive coin
			// total; zero leaves it as it is.
			if (presentDataReceiveRes.totalCoin > 0)
			{
				RalvizoSingletonMonoBehaviour<HeaderManager>.Instance.SetHeaderDataCoin(presentDataReceiveRes.totalCoin);
			}
		}

		/// <summary>
		/// 操作出来ないボタンを制御
		/// </summary>
		/// <param name="interactable">操作出来るか</param>
		/// <param name="allReceiveButton">一括受け取りボタン</param>
		/// <param name="presentListButton">受け取りボタン</param>
		public void SetNotInteractableButton(bool interactable, Button allReceiveButton, Button presentListButton = null)
		{
			// This always writes to the ButtonAllReceive field. A row button is changed only when
			// one is passed, which is why the batch paths pass only the batch button.
			this.ButtonAllReceive.interactable = interactable;
			if (presentListButton != null)
			{
				presentListButton.interactable = interactable;
			}
		}

		/// <summary>
		/// プレゼントポップアップ受取完了時のOKボタン押下時処理
		/// </summary>
		/// <param name="model">ボタンのコンポーネント</param>
		public void OnClickReceiptCompletionOKButton(PresentLineButtonModel model)
		{
			if (model != null)
			{
				// The row is removed before the pager redraw, so the redraw works from the list
				// without the received present.
				PresentLineList.DestroyPresentList(model.PresentData.presentDataId);
				PresentLineList.ReceivedPresentPagerRedisplay();
			}
		}
		#endregion

		#region Public Methods 一括受取
		/// <summary>
		/// Entry point for the batch button. If GetImportantPresentDataIdList, which honors the
		/// exclude-unit toggle, returns any ids, a confirmation popup comes first; otherwise
		/// receipt starts at once.
		/// </summary>
		public void checkImportantPresent()
		{
			var presentDataIdList = this.PresentLineList.GetImportantPresentDataIdList(this.ToggleExceptUnit.isOn);
			if (presentDataIdList.Count() > 0)
			{
				this.OpenPopUpAllReceiptConfirmation();
			}
			else
			{
				this.OpenPopUpAllReceiptCompletion();
			}
		}

		/// <summary>
		/// 一括でプレゼントを受け取りポップアップを表示する。
		/// </summary>
		public void OpenPopUpAllReceiptConfirmation()
		{
			Action closeOnButtonOnClickAction = () => {};//閉じるボタンを押した時に何かする場合は、ここを設定する（この場合はクロージャになる）
			// The close action is empty, so dismissing the confirmation neither locks nor unlocks
			// the batch button here.
			RalvizoSingletonMonoBehaviour<PopupManager>.Instance.MakePopup(null, this.PopupAllReceiptConfirmation.objPopup, PopupManager.EnumTitle.Off, closeOnButtonOnClickAction);
		}

		/// <summary>
		/// プレゼント一括受取確認ポップアップのNOボタンを押下
		/// </summary>
		public void OnClickNotReceiptConfirmButton()
		{
			// Restores the batch button's busy lock after the player declines.
			this.ButtonAllReceive.interactable = true;
		}

		/// <summary>
		/// プレゼント一括受取確認ポップアップのNOボタンを押下
		/// </summary>
		public void OnClickAllReceiptConfirmationNOButton()
		{
			this.ButtonAllReceive.interactable = true;
		}

		/// <summary>
		/// プレゼント一括受け取りボタン押下時にプレゼント受取完了ポップアップを表示する
		/// </summary>
		public void OpenPopUpAllReceiptCompletion()
		{
			// プレゼント操作出来ないようにボタンをFalse
			this.SetNotInteractableButton(false, this.ButtonAllReceive);
			// Lock and overlay are applied before the id list is built, so the batch button stays
			// disabled for the whole request.
			RalvizoSingletonMonoBehaviour<PopupManager>.Instance.SetActiveLoading(true, false);

			// 獲得したマヤアイコンを除外するかどうか
			long[] presentDataIdList = null;
			// With the toggle on, the ids come from the list that excludes unit presents; with it
			// off, from GetPresentDataIdList.
			if (this.ToggleExceptUnit.isOn)
			{
				presentDataIdList = this.PresentLineList.GetPresentDataIdListExceptUnit();
			}
			else
			{
				presentDataIdList = this.PresentLineList.GetPresentDataIdList();
			}

			// The yes label is reset to code 1011 on every run, because setNotReceivePresentData
			// may have changed it to 1015 during an earlier run.
			this.PopupAllReceiptCompletion.buttonYesText.text = TextUtilty.GetMsgName(PRESENT_DOMAIN, "1011");
			allReceiptCompletion(presentDataIdList);
		}

		/// <summary>
		/// 一括受取完了のポップアップを表示する。
		/// </summary>
		/// <param name="presentDataIdList">一括受取するプレゼントID達</param>
		private void allReceiptCompletion(long[] presentDataIdList)
		{
			// Nothing to claim sends no request; the "nothing to claim" popup only appears when
			// the toggle caused the empty list, otherwise the loading overlay is hidden and
			// the button is unlocked.
			if (presentDataIdList != null && presentDataIdList.Count() > 0)
			{
				// Unlike single receipt, no close or error-click actions are passed to the batch
				// call.
				PresentService.receivePresentData(
					presentDataIdList, 
					presentDataReceiveRes => {
						// 一括受け取り時の情報を作る
						this.setPresentDataReceiveRes(presentDataReceiveRes);

						// プレゼントの受取宇実行された後の状態
						var isDeadlineOver = false;
						// Three flags collect the failure causes; each one is set when any of its
						// response lists is non-empty.
						var isHoldOver = false;
						var isNotMstData = false;
						// プレゼントの受取期限が切れていた場合のテキスト
						if (presentDataReceiveRes.receiveDeadlineOverPresentDataRecordList.Count() > 0)
						{
							isDeadlineOver = true;
						}
						// プレゼント受取時“報酬保持数”が上限値だった場合のテキスト
						if (presentDataReceiveRes.unitHoldOverPresentDataRecordList.Count() > 0
							|| presentDataReceiveRes.itemHoldOverPresentDataRecordList.Count() > 0
							|| presentDataReceiveRes.goldHoldOverPresentDataRecordList.Count() > 0 || presentDataReceiveRes.medalHoldOverPresentDataRecordList.Count() > 0)
						{
							// A non-empty unit, item, gold or medal hold-over list sets this flag.
							isHoldOver = true;
						}
						
						// マスタから取得できないデータの場合
						if (presentDataReceiveRes.notItemMstPresentDataRecordList.Count() > 0
							|| presentDataReceiveRes.notUnitMstPresentDataRecordList.Count() > 0)
						{
							isNotMstData = true;
						}
						
						// Any one cause routes to the partial-failure texts; with no causes the
						// plain success path runs.
						if (isDeadlineOver || isHoldOver || isNotMstData)
						{
							setNotReceivePresentData(presentDataReceiveRes, isDeadlineOver, isHoldOver, isNotMstData);
						}
						else
						{
							// プレゼントが受取可能なプレゼントの場合のテキスト
							setReceivePresentData(presentDataReceiveRes, presentDataIdList);
						}
						
						// プレゼント受取中の操作エラー時
						Action closeButtonOnClickAction = () => {
							// 一括受け取りボタン押下可能
							this.SetNotInteractableButton(true, this.ButtonAllReceive);
							// The full requested id list is passed, not only the received ids, so
							// on OK every requested row is removed from the list.
							OnClickAllReceiptCompletionOKButton(presentDataIdList);
						};

						// The overlay is hidden just before the result popup opens.
						RalvizoSingletonMonoBehaviour<PopupManager>.Instance.SetActiveLoading(false, false);
						RalvizoSingletonMonoBehaviour<PopupManager>.Instance.MakePopup(null, this.PopupAllReceiptCompletion.objPupup, PopupManager.EnumTitle.Off, closeButtonOnClickAction);
					},
					error => {
						// 一括受け取りボタン押下可能
						this.SetNotInteractableButton(true, this.ButtonAllReceive);
					},
					null,
					null
				);
			}
			else
			{
				// プレゼント受取中の操作エラー時
				Action closeButtonOnClickAction = () => {
					// SEの再生
					SingletonMonoBehaviour<SoundManager>.Instance.Play(Sound.Main.Se_Ui_Select);
					// 一括受け取りボタン押下可能
					this.SetNotInteractableButton(true, this.ButtonAllReceive);
				};

				// No request is made on this branch, so the overlay is hidden right away.
				RalvizoSingletonMonoBehaviour<PopupManager>.Instance.SetActiveLoading(false, false);
				if (this.ToggleExceptUnit.isOn)
				{
					RalvizoSingletonMonoBehaviour<PopupManager>.Instance.MakePopup(null, this.PopupNoReceiptCompletion.objPupup, PopupManager.EnumTitle.Off, closeButtonOnClickAction);
				}
				else
				{
					// 一括受け取りボタン押下可能
					this.SetNotInteractableButton(true, this.ButtonAllReceive);
				}
			}
		}

		/// <summary>
		/// DBから読み込んだ受け取り完了時のプレゼント一覧情報を用いてポップアップに表示するテキスト等の情報を設定する
		/// </summary>
		/// <param name="presentDataReceiveRes">DBから読み込んだ受け取り完了時のプレゼント一覧情報</param>
		private void setPresentDataReceiveRes(PresentDataReceiveRes presentDataReceiveRes)
		{
			// Batch version: sets the success title and the GetMsg text for code 1000, then
			// switches to the body text once any received record is of item, coin or unit type. A
			// batch whose received records are all of other types keeps the GetMsg text.
			this.PopupAllReceiptCompletion.titleText.text = TextUtilty.GetMsgTitle(PRESENT_DOMAIN, "1000");
			this.PopupAllReceiptCompletion.contentsText.text = TextUtilty.GetMsg(PRESENT_DOMAIN, "1000");

			// UnitかItemが一つでもあったら（Coinの場合Bodyの文字を変更）
			if (presentDataReceiveRes.receivedPresentDataRecordList.Count() > 0)
			{
				// Stops at the first match, since one matching record is enough to pick the body
				// text.
				for (var i = 0;i < presentDataReceiveRes.receivedPresentDataRecordList.Count();i++)
				{
					if (presentDataReceiveRes.receivedPresentDataRecordList[i].presentType == PresentLineList.PRESENT_TYPE_ITEM 
						|| presentDataReceiveRes.receivedPresentDataRecordList[i].presentType == PresentLineList.PRESENT_TYPE_COIN
						|| presentDataReceiveRes.receivedPresentDataRecordList[i].presentType == PresentLineList.PRESENT_TYPE_UNIT)
					{
						this.PopupAllReceiptCompletion.contentsText.text = TextUtilty.GetMsgBody(PRESENT_DOMAIN, "1000");
						break;
					}
				}
			}
			// Same header coin update as in the single receipt.
			if (presentDataReceiveRes.totalCoin > 0)
			{
				RalvizoSingletonMonoBehaviour<HeaderManager>.Instance.SetHeaderDataCoin(presentDataReceiveRes.totalCoin);
			}
		}

		/// <summary>
		/// プレゼントの受取が完了しなかった場合の一括受け取りのポップアップ表示する情報を生成する
		/// プレゼントの受取期限が切れていた場合、またはプレゼント数が上限値や200件を超えていた場合、アイテムやユニットがマスタに存在しなかった場合、全ての一括受け取りが完了しなかった場合
		/// </summary>
		/// <param name="presentDataReceiveRes">DBから読み込んだプレゼント受取時のプレゼント情報</param>
		/// <param name="isDeadlineOver">プレゼントの受取期限が切れていた場合</param>
		/// <param name="isHoldOver">プレゼント受取時“報酬保持数”が上限値だった場合した場合</param>
		/// <param name="isNotMstData">マスタから取得できないデータの場合</param>
		private void setNotReceivePresentData(PresentDataReceiveRes presentDataReceiveRes, bool isDeadlineOver, bool isHoldOver, bool isNotMstData)
		{
			// Every partial-failure case sets this title and yes label; only the body depends on
			// whether anything was received.
			this.PopupAllReceiptCompletion.titleText.text = TextUtilty.GetMsgTitle(PRESENT_DOMAIN, "1002");
			this.PopupAllReceiptCompletion.buttonYesText.text = TextUtilty.GetMsgName(PRESENT_DOMAIN, "1015");

			// When something was received, one cause line is appended after a line break to the
			// body already set by setPresentDataReceiveRes. The checks run in the order deadline,
			// hold-over, then missing master data, so only the first true flag adds its line.
			if (presentDataReceiveRes.receivedPresentDataRecordList.Count() > 0) 
			{				
				// 一度の受け取りが、シーズン限定アイテム上限値を超える際は赤文字で表示する「xx件以外は受け取りできません。」×新たに見つかった原因数
				// プレゼントの受取期限が切れていた場合
				if (isDeadlineOver) {
					this.PopupAllReceiptCompletion.contentsText.text = this.PopupAllReceiptCompletion.contentsText.text + TextUtilty.LF + TextUtilty.GetMsgBody(PRESENT_DOMAIN, "1006");
				}
				// プレゼント受取時“報酬保持数”が上限値だった場合した場合
				else if (isHoldOver) {
					this.PopupAllReceiptCompletion.contentsText.text = this.PopupAllReceiptCompletion.contentsText.text + TextUtilty.LF + TextUtilty.GetMsgBody(PRESENT_DOMAIN, "1007");
				}
				// マスタから取得できないデータの場合
				else if (isNotMstData) {
					this.PopupAllReceiptCompletion.contentsText.text = this.PopupAllReceiptCompletion.contentsText.text + TextUtilty.LF + TextUtilty.GetMsgBody(PRESENT_DOMAIN, "1008");
				}
				// The view gets only the ids that were received, not the ones that were requested.
				var receivedPresentDataIdArray = new long[presentDataReceiveRes.receivedPresentDataRecordList.Count()];
				for (var i = 0; i < presentDataReceiveRes.receivedPresentDataRecordList.Count(); i ++){					
					receivedPresentDataIdArray[i] = presentDataReceiveRes.receivedPresentDataRecordList[i].presentDataId;
				}
				this.PopupAllReceiptCompletion.objPupup.GetComponent<AllReceiptCompletionPopupView>().SetUI(receivedPresentDataIdArray);
			}
			else
			{				
				// 文：全てのプレゼントの受取期限が切れています
				if (isDeadlineOver) {
					// When nothing was received, the body is replaced rather than appended, using
					// the text for the first true cause in the same order as above.
					this.PopupAllReceiptCompletion.contentsText.text = TextUtilty.GetMsgBody(PRESENT_DOMAIN, "1003");
				}
				// 文：全てのプレゼントを受け取るとアイテム上限を超えます
				else if (isHoldOver) {
					this.PopupAllReceiptCompletion.contentsText.text = TextUtilty.GetMsgBody(PRESENT_DOMAIN, "1004");
				}
				// 文：マスタにないプレゼントアイテムです
				else if (isNotMstData) {
					this.PopupAllReceiptCompletion.contentsText.text = TextUtilty.GetMsgBody(PRESENT_DOMAIN, "1005");
				}
				// SetUI is called with null when there are no received ids to show.
				this.PopupAllReceiptCompletion.objPupup.GetComponent<AllReceiptCompletionPopupView>().SetUI(null);
			}
		}
		
		/// <summary>
		/// DBから読み込んだ受け取り完了時のプレゼント一覧情報を用いてポップアップに表示するテキスト等の情報を設定する
		/// </summary>
		/// <param name="presentDataReceiveRes">DBから読み込んだ受け取り完了時のプレゼント一覧情報</param>
		/// <param name="presentDataIdList">プレゼントデータのID</param>
		private void setReceivePresentData(PresentDataReceiveRes presentDataReceiveRes, long[] presentDataIdList)
		{
			// プレゼントが受取可能なプレゼントの場合のテキスト
			if (presentDataReceiveRes.receivedPresentDataRecordList.Count() > 0)
			{
				// On full success the view gets the requested ids.
				this.PopupAllReceiptCompletion.objPupup.GetComponent<AllReceiptCompletionPopupView>().SetUI(presentDataIdList);
			}
			else
			{
				// An empty received list with no failure flags falls back to code 1002, the same
				// as in single receipt.
				this.PopupAllReceiptCompletion.titleText.text = TextUtilty.GetMsgTitle(PRESENT_DOMAIN, "1002");
				this.PopupAllReceiptCompletion.contentsText.text = TextUtilty.GetMsgBody(PRESENT_DOMAIN, "1002");
				this.PopupAllReceiptCompletion.objPupup.GetComponent<AllReceiptCompletionPopupView>().SetUI(null);
			}
		}

		/// <summary>
		/// プレゼント一括受け取りの受取り完了ポップアップのOKボタン押下
		/// </summary>
		/// <param name="presentDataIdList">プレゼントデータのID</param>
		public void OnClickAllReceiptCompletionOKButton(long[] presentDataIdList)
		{
			// A null list skips everything, including the scroll reset and the pager redraw.
			if (presentDataIdList != null)
			{
				foreach (var presentDataId in presentDataIdList)
				{
					PresentLineList.DestroyPresentList(presentDataId);
				}
				// The scroll position is reset after the rows are removed and before the pager is
				// redrawn.
				PresentLineList.ResetScrollPosition();
				PresentLineList.ReceivedPresentPagerRedisplay();
			}
		}
		#endregion
		#region UI操作
		/// <summary>
		/// 摩耶アイコントグルボタン押下時の処理
		/// </summary>
		public void OnClickToggleExceptUnit()
		{
			// Only plays a sound here; the toggle state is read later, when the ids are gathered.
			SingletonMonoBehaviour<SoundManager>.Instance.Play(Sound.Main.Se_Ui_Select);
		}
		#endregion

		#region Onclick Methods
		/// <summary>
		/// 戻るボタン押下時処理
		/// </summary>
		public override void BackPage()
		{
			// While any error popup exists, the back action does nothing at all.
			if (FindObjectsOfType<AppErrorPopupController>().Length > 0)
			{
				return; // エラーの可能性がある場合は一旦ここで止める
			}
			var popupsNum = RalvizoSingletonMonoBehaviour<PopupManager>.Instance.objListViewingPopup.Count;
			// Walks the open popups from last to first and closes only the most recent active one,
			// leaving the page in place.
			for (var j = popupsNum; j > 0;j--)
			{
				if (RalvizoSingletonMonoBehaviour<PopupManager>.Instance.objListViewingPopup[j - 1].GetComponent<PopupInner>().isActiveAndEnabled)
				{
					RalvizoSingletonMonoBehaviour<PopupManager>.Instance.objListViewingPopup[j - 1].GetComponent<PopupInner>().ClosePopup();
					return;
				}
			}
			// プレゼント受取実行中は戻るボタンを押下できない
			if (!this.ButtonAllReceive.interactable) {
				return;
			}
			SingletonMonoBehaviour<SoundManager>.Instance.Play(Sound.Main.Se_Ui_Decide);
			SingletonGameObjectComponent<PageSwitcher>.Instance.BackPage();
		}


		/// <summary>
		/// “＞”ボタン押下時の処理
		/// </summary>
		public void OnClickNextPageButton()
		{
			// The scroll is reset before the switch. The flags (false, true, false) request the
			// next page.
			PresentLineList.ResetScrollPosition();
			StartCoroutine(PresentLineList.PageSwitchPresentList(false, true, false));
		}

		/// <summary>
		/// “＜”ボタン押下時の処理
		/// </summary>
		public void OnClickPreviousPageButton()
		{
			// The flags (false, false, true) request the previous page; the scroll is reset first,
			// as for the next page.
			PresentLineList.ResetScrollPosition();
			StartCoroutine(PresentLineList.PageSwitchPresentList(false, false, true));
		}

		/// <summary>
		/// 履歴ボタン押下時の処理
		/// </summary>
		public void OnClickHistoryButton()
		{
			// プレゼント受取中の操作を無効
			if (!this.ButtonAllReceive.interactable) {
				// Same busy guard as single receipt: no page change while a receipt is running.
				return;
			}
			SingletonMonoBehaviour<SoundManager>.Instance.Play(Sound.Main.Se_Ui_Decide);
			// Loads HistoryPage from the HistoryScene path under the general page folder, with a
			// full-screen loading effect.
			SingletonGameObjectComponent<PageSwitcher>.Instance.SwitchPage(CommonConst.GENERAL_PAGE_PATH + "HistoryScene", "HistoryPage", null,
                LoadingWindow.LoadEffectType.FullScreenLoading);
		}
		#endregion

		#region Inner Classes

		/// <summary>
		/// プレゼント受取確認ポップアップのパーツ
		/// </summary>
		[System.Serializable]
		public class ReceiptConfirmation
		{
			/// <summary>
			/// プレゼント受取確認ポップアップ
			/// </summary>
			public GameObject objPupup;

			/// <summary>
			/// タイトルテキスト
			/// </summary>
			public Text titleText;

			/// <summary>
			/// 本文テキスト
			/// </summary>
			public Text contentsText; 

			/// <summary>
			/// “はい”ボタンのテキスト
			/// </summary>
			public Text buttonYesText;
		}

		/// <summary>
		/// プレゼント一括受取確認ポップアップのパーツ
		/// </summary>
		[System.Serializable]
		public class AllReceiptConfirmation
		{
			/// <summary>
			/// プレゼント一括受取確認ポップアップ
			/// </summary>
			public GameObject objPopup;

			/// <summary>
			/// タイトルテキスト
			/// </summary>
			public Text titleText;

			/// <summary>
			/// 本文テキスト
			/// </summary>
			public Text contentsText; 

			/// <summary>
			/// “はい”ボタンのテキスト
			/// </summary>
			public Text buttonYesText;

			/// <summary>
			/// “いいえ”ボタンのテキスト
			/// </summary>
			public Text buttonNoText;
		}

		/// <summary>
		/// プレゼント一括受取確認ポップアップのパーツ
		/// </summary>
		[System.Serializable]
		public class AllReceiptCompletion
		{
			/// <summary>
			/// プレゼント一括受取確認ポップアップ
			/// </summary>
			public GameObject objPupup;


			/// <summary>
			/// タイトルテキスト
			/// </summary>
			public Text titleText;

			/// <summary>
			/// 本文テキスト
			/// </summary>
			public Text contentsText; 

			/// <summary>
			/// “はい”ボタンのテキスト
			/// </summary>
			public Text buttonYesText;
		}

		/// <summary>
		/// プレゼントLIST0件ポップアップのパーツ
		/// </summary>
		[System.Serializable]
		public class NoReceiptCompletion
		{
			/// <summary>
			/// プレゼントLIST0件のポップアップ
			/// </summary>
			public GameObject objPupup;


			/// <summary>
			/// タイトルテキスト
			/// </summary>
			public Text titleText;

			/// <summary>
			/// 本文テキスト
			/// </summary>
			public Text contentsText; 

			/// <summary>
			/// “はい”ボタンのテキスト
			/// </summary>
			public Text buttonYesText;
		}
		#endregion
	}
}
