/*
 * Drives the party-edit page. On each Show it clears the cached user-unit data and loads the unit
 * decks. It turns each deck into a three-slot icon array, loads the icon asset bundles for the
 * units present, and has UnitPartyEditList build one entry per deck before centering on the active
 * deck. The parameters given to Show choose the flow: the battle flow shows the OK button and
 * leaves through OnClickSaveByBattle, and the plain flow shows the back button and returns to
 * UnitTopPage. UnitPartyEditList calls CheckResetButton after each scroll, and the deck number it
 * stores in UnitPageManager is the one OnClickReset sends to UnitService.
 */
using Lorroren.ResourceManager;
using Lorroren.Common;
using Lorroren.Localize;
using System;
using System.Collections;
using System.Collections.Generic;
using Lorroren;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Ralvizo
{
	/// <summary>
	/// ユニット編成コントローラー.
	/// </summary>
	public class UnitPartyEditController : PageRoot
	{
		#region SerializedField

		/// <summary>
		/// 編成リスト.
		/// </summary>
		public UnitPartyEditList partyList;

		/// <summary>
		/// ユニット一覧プレファブ
		/// </summary>
		public GameObject UnitListPrefab;

		/// <summary>
		/// リスト生成位置
		/// </summary>	
		public GameObject ListGeneratePoint;

		/// <summary>
		/// ユニット編成リストプレファブ
		/// </summary>
		public UnitPartyEditList unitPartyEditList;

		/// <summary>
		/// ポップアップの親オブジェクト
		/// </summary>
		public GameObject PupupInner;

		/// <summary>
		/// アイコンテクスチャ
		/// </summary>
		public IDictionary<string, Texture2D> iconTexture;

		/// <summary>
		/// フッター
		/// </summary>
		public FooterController footerController;

		/// <summary>
		/// 決定ボタン
		/// </summary>
		public GameObject buttonOk;

		/// <summary>
		/// ユニットリセットボタン			
		/// </summary>		
		[SerializeField]
		private GameObject buttonReset;

		/// <summary>
		/// 所持ユニットのリセット
		/// </summary>
		[SerializeField]
		private GameObject popUpReset;

		/// <summary>
		/// 戻るボタン.
		/// </summary>
		[SerializeField]
		private GameObject backBtnObject;

		#endregion
		#region DataStore

		/// <summary>
		/// 所持ユニットリスト
		/// </summary>
		public List<UnitIconButtonModel[]> myUnitModelList = new List<UnitIconButtonModel[]>();

		/// <summary>
		/// ユニット編成
		/// </summary>
		private UnitDeck unitDeck;

		private UnitDeck.UnitDeckMainData unitDeckMainData;

		/// <summary>
		/// Battleのフォーマット
		/// </summary>
		private BattleFormat battleFormat;

		/// <summary>
		/// 編成画面の表示タイプ
		/// </summary>
		private BattleDeckDisplayMode battleDeckDisplayMode;

		/// <summary>
		/// バトルからきたのかどうか
		/// </summary>
		private bool isBattlePage;

		/// <summary>
		/// 渡されたパラメーター
		/// </summary>
		private object[] parameters;

		#endregion

		/// <summary>
		/// ページ表示.
		/// </summary>
		/// <param name="parameters">作成時に渡されたパラメータ.</param>
		public override void Show(object[] parameters = null)
		{
			base.Show();
			RalvizoSingletonMonoBehaviour<PopupManager>.Instance.SetObjInner(PupupInner);

			// Kept so CheckFromBattlePage, CreateUnitDeck and the rebuild after a reset all see
			// the same arguments.
			this.parameters = parameters;

			// ResetData hides the OK button and CheckFromBattlePage may show it again for the
			// battle flow, so this order has to stay.
			ResetData();
			CheckFromBattlePage();

			// The user-unit cache is emptied before UnitDeck loads, so nothing cached by an
			// earlier visit carries into this build.
			UnitDataCacheEntity.userUnitDataDic.Clear();
			unitDeck = new UnitDeck();
			unitDeck.Initialize();

			myUnitModelList = GetMyUnitModelList(unitDeck.UnitDeckList);
			// Started by name, so the coroutine receives the list as its single argument.
			StartCoroutine("GenerateViewSync", myUnitModelList);
		}

		/// <summary>
		/// Runs each time the page object is enabled, so the footer is shown again whenever the
		/// page comes back.
		/// </summary>
		private void OnEnable()
		{
			ToggleFooter();
		}

		/// <summary>
		/// ビューを表示
		/// </summary>
		/// <returns>コルーチン実行結果.</returns>
		/// <param name="unitIconModelList">編成情報.</param>
		private IEnumerator GenerateViewSync(List<UnitIconButtonModel[]> unitIconModelList)
		{
			// Only filled slots add an ID; empty slots stay null in the arrays and are skipped
			// here.
			List<string> idStringList = new List<string>();
			foreach (UnitIconButtonModel[] arrayIcon in unitIconModelList)
			{
				foreach (UnitIconButtonModel unitIconModel in arrayIcon)
				{
					if (unitIconModel == null || unitIconModel.UserUnitData == null)
					{
						continue;
					}
					idStringList.Add(unitIconModel.UserUnitData.userUnitDataId.ToString());
				}
			}
			// The deck entries are built only after the icon bundles have loaded, and inside the
			// using block, so the load task is disposed after CreateUnitDeck returns.
			using (AssetBundleLoadTask loadTask = new UnitIconLoadTask(idStringList.ToArray()))
			{
				yield return StartCoroutine(loadTask.Execute());
				CreateUnitDeck(unitIconModelList);
			}
		}

		/// <summary>
		/// 編成画面生成処理
		/// </summary>
		/// <param name="unitIconModelList">編成画面アイコンモデルリスト</param>
		private void CreateUnitDeck(List<UnitIconButtonModel[]> unitIconModelList)
		{
			// The counter is 1-based to match deck numbers: the array at index 0 gets the data of
			// deck 1, index 1 that of deck 2, and a deck with no data gets null.
			var deckNo = 1;
			// Clears earlier entries so that a second Show, for example after a reset, doesn't
			// stack new entries on top of old ones.
			unitPartyEditList.ResetData();
			foreach (UnitIconButtonModel[] unitIconModels in unitIconModelList)
			{
				var deckInfo = unitDeck.GetMainDeckData(deckNo);
				if (deckInfo != null)
				{
					unitPartyEditList.MakeList(unitIconModels, deckInfo, parameters);
				}
				else
				{
					unitPartyEditList.MakeList(unitIconModels, null, parameters);
				}
				deckNo++;
			}
			StartCoroutine(DelayMethod());
		}

		/// <summary>
		/// フレームスキップで編成画面を初期化
		/// </summary>
		/// <returns>フレームスキップで実行される関数</returns>
		public IEnumerator DelayMethod()
		{
			// Waiting one frame lets the entries destroyed by UnitPartyEditList.ResetData leave
			// the grid, since Unity destroys objects at the end of the frame.
			yield return null;
			UnitDeckActiveAccess unitDeckActiveAccess = new UnitDeckActiveAccess();
			int deckNo = unitDeckActiveAccess.GetUnitDeckData().deckNo;

            var centerOnChild = partyList.GetComponent<CenterOnChild>();
            // Deck numbers are 1-based and list indices 0-based, so active deck 3 maps to entry 2.
            var trans = unitPartyEditList.GetTransByUnitDeck(deckNo - 1);
            unitPartyEditList.SetTutorialLead(deckNo - 1);
            centerOnChild.CenterOnNoAnim(trans);

			// If the active deck has no data or isn't a unit deck, the active deck falls back to 1
			// and the tutorial lead moves to entry 0, while the view stays centered where it was.
			if (unitDeck.GetMainDeckData(deckNo) == null || !unitDeck.GetMainDeckData(deckNo).IsUnitDeck())
			{
				unitDeckActiveAccess.UpdateUnitDeckActiveData(1);
                unitPartyEditList.SetTutorialLead(0);
			}
		}

		/// <summary>
		/// 編成を解除するか判定
		/// </summary>
		/// <param name="deckNo">編成番号</param>
		public void CheckResetButton(int deckNo)
		{
			// Deck 1 can never be disbanded, so its button is hidden and disabled whatever its
			// data; other decks show the button.
			Button btnUnitReset = buttonReset.GetComponent<Button>();

			// 1番目の編成は解散不可
			if (deckNo == 1)
			{
				btnUnitReset.interactable = false;
				buttonReset.SetActive(false);
			}
			else
			{
				buttonReset.SetActive(true);
			}

			// データがないのは解散不可
			var mainDeck = unitDeck.GetMainDeckData(deckNo);
			// The button is enabled only when the deck has a main-unit record, so deck 2 with no
			// data shows a disabled button.
			if (mainDeck == null || mainDeck.userUnitDataRecord == null)
			{
				btnUnitReset.interactable = false;
			}
			else
			{
				btnUnitReset.interactable = true;
			}
		}

		/// <summary>
		/// ユニット編成リストを取得
		/// </summary>
		/// <param name="UnitDeckList">ユニット編成リスト</param>
		/// <returns>ユニット編成リストを返す</returns>
		public List<UnitIconButtonModel[]> GetMyUnitModelList(List<UnitDeck.UnitDeckMainData> UnitDeckList)
		{
			// One three-slot array per deck entry: slot 0 is the main unit, slots 1 and 2 are the
			// two sub units, and any unfilled slot stays null.
			List<UnitIconButtonModel[]> _myUnitModelList = new List<UnitIconButtonModel[]>();

			for (int i = 0; i < UnitDeckList.Count; i++)
			{
				var unitModel = new UnitIconButtonModel[3]
				{
					null,
					null,
					null
				};

				_myUnitModelList.Add(unitModel);
			}

			foreach (UnitDeck.UnitDeckMainData unitDeck in UnitDeckList)
			{
				// Entries with deck number 0 get no icons, so their array stays all null.
				if (unitDeck.deckNo == 0)
				{
					continue;
				}

				// Deck numbers are 1-based, so deck 2 fills the array at index 1; a deck number
				// above the entry count would throw here.
				var unitIconButtonModels = _myUnitModelList[unitDeck.deckNo - 1];
				var mainUnitIconButtonModel = new UnitIconButtonModel();

				if (unitDeck.userUnitDataRecord != null && unitDeck.userUnitDataRecord != null)
				{
					mainUnitIconButtonModel.Initialize(unitDeck.userUnitDataRecord.userUnitDataId);
					unitIconButtonModels[0] = mainUnitIconButtonModel;
				}

				var subUnit1IconButtonModel = new UnitIconButtonModel();
				if (unitDeck.subUnit1 != null && unitDeck.subUnit1.userUnitDataRecord != null)
				{
					subUnit1IconButtonModel.Initialize(unitDeck.subUnit1.userUnitDataRecord.userUnitDataId);
					unitIconButtonModels[1] = subUnit1IconButtonModel;
				}

				var subUnit2IconButtonModel = new UnitIconButtonModel();
				if (unitDeck.subUnit2 != null && unitDeck.subUnit2.userUnitDataRecord != null)
				{
					subUnit2IconButtonModel.Initialize(unitDeck.subUnit2.userUnitDataRecord.userUnitDataId);
					unitIconButtonModels[2] = subUnit2IconButtonModel;
				}
			}

			return _myUnitModelList;
		}

		/// <summary>
		/// 編成情報を変えた時にリセットするもの
		/// </summary>
		private void ResetData()
		{
			// Clears the unit selections held in UnitPageManager so no choice from an earlier edit
			// carries into this one.
			RalvizoSingletonMonoBehaviour<UnitPageManager>.Instance.mainUnitUserUnitDataId = 0;
			RalvizoSingletonMonoBehaviour<UnitPageManager>.Instance.subUnit1UserUnitDataId = 0;
			RalvizoSingletonMonoBehaviour<UnitPageManager>.Instance.subUnit2UserUnitDataId = 0;

			RalvizoSingletonMonoBehaviour<UnitPageManager>.Instance.deckType = UnitDeckType.None;

			myUnitModelList.Clear();

			buttonOk.SetActive(false);
			buttonReset.SetActive(false);
		}

		/// <summary>
		/// 戻る処理
		/// </summary>
		public override void BackPage()
		{
			// Back does one thing at a time, in this order: nothing while an error popup exists,
			// then closing an open unit detail, then closing the topmost active popup, and only
			// after that leaving the page.
			if (FindObjectsOfType<AppErrorPopupController>().Length > 0)
			{
				return;
			}

			PopupUnitDetail popupUnitDetail = (PopupUnitDetail)FindObjectOfType(typeof(PopupUnitDetail));

			if (popupUnitDetail != null && popupUnitDetail.isOpen)
			{
				popupUnitDetail.CloseTweenScale();
				popupUnitDetail.SetActiveUnitBackEffCover(false);
				return;
			}

			// Walks from the end of the viewing list, so the most recently listed active popup
			// closes first.
			for (int i = RalvizoSingletonMonoBehaviour<PopupManager>.Instance.objListViewingPopup.Count; i > 0; i--)
			{
				if (RalvizoSingletonMonoBehaviour<PopupManager>
					.Instance.objListViewingPopup[i - 1].GetComponent<PopupInner>().isActiveAndEnabled)
				{
					RalvizoSingletonMonoBehaviour<PopupManager>
						.Instance.objListViewingPopup[i - 1].GetComponent<PopupInner>().ClosePopup();
					return;
				}
			}

			// From battle, back saves through the same path as the OK button and doesn't return to
			// UnitTopPage.
			if (isBattlePage)
			{
				OnClickSaveByBattle();
			}
			else
			{
				SingletonMonoBehaviour<SoundManager>.Instance.Play(Sound.Main.Se_Ui_Close);
				SingletonGameObjectComponent<PageSwitcher>.Instance.SwitchPage("UnitTopPage");
			}
		}

		public void OnClickReset()
		{
			// Ignores the click unless this controller is the current page.
			if (!SingletonGameObjectComponent<PageSwitcher>.Instance.currentPageController.Equals(this))
			{
				return;
			}

			Action<UnitDeckDataRes> unitDeckDataResAction = (UnitDeckDataRes res) =>
				{

					// The reply rebuilds the whole page with the same parameters so the disbanded
					// deck shows its new state, then closes the confirmation popup.
					Show(parameters);
					popUpReset.GetComponent<PopupInner>().ClosePopup();

					return;
				};

			// The deck number comes from UnitPageManager, which UnitPartyEditList.OnFinishScroll
			// sets to the centered deck.
			UnitService.ResetUnitDeck(RalvizoSingletonMonoBehaviour<UnitPageManager>.Instance.unitDeckNo, unitDeckDataResAction);
		}

		/// <summary>
		/// フッター表示
		/// </summary>
		private void ToggleFooter()
		{
			footerController.ToggleFooter(true);
		}

		/// <summary>
		/// バトルの編成画面から来ているかどうかの判定
		/// </summary>
		private void CheckFromBattlePage()
		{
			// Any non-null parameters mark the battle flow: element 0 must be a BattleFormat and
			// element 1, if present, a BattleDeckDisplayMode; with a single element the display
			// mode keeps the value from an earlier Show.
			if (parameters != null)
			{
				battleFormat = (BattleFormat)parameters[0];
				if (parameters.Length >= 2)
				{
					battleDeckDisplayMode = (BattleDeckDisplayMode)parameters[1];
				}
				isBattlePage = true;
				buttonOk.SetActive(true);
				backBtnObject.SetActive(false);
			}
			else
			{
				isBattlePage = false;
				buttonOk.SetActive(false);
				backBtnObject.SetActive(true);
			}
		}

		/// <summary>
		/// BATTLEからきたときの編成保存処理
		/// </summary>
		public void OnClickSaveByBattle()
		{
			SingletonMonoBehaviour<SoundManager>.Instance.Play(Sound.Main.Se_Ui_Decide);

			// Solo goes straight to the solo deck-select page; every other format passes format
			// and display mode on to BattleEntryLogic.
			if (battleFormat == BattleFormat.Solo)
			{
				SingletonGameObjectComponent<PageSwitcher>.Instance
				.SwitchPage(CommonConst.GENERAL_PAGE_PATH + BattleEntrySolo.SCENE, BattleEntrySolo.DECK_SELECT_PAGE, null, LoadingWindow.LoadEffectType.FullScreenLoading);
			}
			else
			{
				object[] param = {
					battleFormat,battleDeckDisplayMode,
				};
				BattleEntryLogic.TransitToDeckPage(param);
			}
		}

		/// <summary>
		/// 所持ユニットリセットのポップアップを作成
		/// </summary>
		public void OnPopupUnitReset()
		{
			RalvizoSingletonMonoBehaviour<PopupManager>.Instance.MakePopup(T.Get().GetString("ユニットリセット"), popUpReset, PopupManager.EnumTitle.Off);
		}
	}
}
