/*
 * Drives a unit-selling screen. Show loads the player's units, moves units placed in a deck and
 * units with a favorite record to the end of the list, applies the saved sort and filter settings
 * and fills a looping scroll view whose cells are refilled as they scroll. Tapping a cell toggles
 * its id in selectUnitList, and that list drives the numbered badges, the gold total and the sell
 * and reset buttons. Selling passes a rarity caution and an experience caution, then a
 * confirmation popup, then a server call whose success deletes the sold units locally and rebuilds
 * the list. The flags isPopup, isUnitDetail and isSell block taps and repeated requests while a
 * popup, a detail view or a sale is pending.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Lorroren;
using Lorroren.Common;
using Lorroren.Localize;
using Lorroren.ResourceManager;

namespace Ralvizo
{
	public class UnitSellController : PageRoot, IUnitSortPopUpEventHandler
	{

		/// <summary>
		/// The list currently shown. Sort and filter steps replace it with a new list rather than
		/// changing it in place, so scrollLoopLogic is initialized again after each rebuild.
		/// </summary>
		public List<UnitIconButtonModel> myUnitModelList = new List<UnitIconButtonModel>();
		/// <summary>
		/// Selected userUnitDataId values in tap order. An id's index plus one is the number on its
		/// badge, and SelectUnit caps the count at UnitLogic.SelectUnitSaleMax.
		/// </summary>
		public List<long> selectUnitList = new List<long>();
		public GameObject PupupInner;
		public GameObject PopUpUnitSell;
		public GameObject PopUpUnitUpdate;
		public GameObject PopUpSellCaution;
		public GameObject PopUpSellExpCaution;

		public GameObject UnitListPrefab;
		public GameObject ListGeneratePoint;
		/// <summary>
		/// setUnitIconSprite looks textures up by the full path built from strUnitIconImagePath,
		/// the image name and ".png".
		/// </summary>
		public IDictionary<string, Texture2D> iconTexture;

		public Text textTotalMoney;
		public Text textHaveMoney;
		public Text textBeforeHaveMoney;
		public Text textSelectionMax;
		public Text textSelectionValue;
		[SerializeField] GameObject buttonSell;
		[SerializeField] GameObject buttonReset;
		[SerializeField] GameObject toggleSelection;
		[SerializeField] ListScrollViewLoop scrolLoop;
		[SerializeField] GameObject popupUnitSort;
		[SerializeField] UnitSortMenuModel unitSortMenuModel;
		[SerializeField] UnitSortButtonView unitSortButtonView;
		[SerializeField] Text txtCaution;
		[SerializeField] Text txtExpCaution;
		[SerializeField] uTools.uTweenScale tweenScale;
		[SerializeField] PopupButton popupButton;

		/// <summary>
		/// Binds the pooled cells of scrolLoop to myUnitModelList and calls OnScrollUp or
		/// OnScrollDown to refill a recycled cell.
		/// </summary>
		private ScrollLoopLogic<UnitIconButtonModel> scrollLoopLogic = new ScrollLoopLogic<UnitIconButtonModel>();

		/// <summary>
		/// The four pass lists and the two selected types come from the sort menu in SortFilter and
		/// are read by execSortAndFilter and CreateUnitCell.
		/// </summary>
		private List<int> attributePassList;
		private List<int> skillPassList;
		private List<int> abilityPassList;
		private List<int> trapPassList;
		private SortColumnTypeForUnit selectedColumnType;
		private SortType selectedSortType;

		private UnitSellView unitSellView;
		private UserDataRecord userDataRecord;

		/// <summary>
		/// Set by the first remakeUnitIconList. ShowSelectionUnit does nothing while it is false.
		/// </summary>
		private bool isShow;
		/// <summary>
		/// True from a long tap until the detail popup closes. SelectUnit and checkOpenUnitSell do
		/// nothing while it is set.
		/// </summary>
		private bool isUnitDetail;
		/// <summary>
		/// True during the sell caution flow. ShowUnitDetail ignores long taps while it is set.
		/// </summary>
		private bool isPopup;
		/// <summary>
		/// Stops a second sale request from being sent before the first one answers.
		/// </summary>
		private bool isSell;
		/// <summary>
		/// The cell whose detail was opened. OnPopupClose and UpdateUnitListView read it after the
		/// popup closes.
		/// </summary>
		private UnitIconButtonView showDetailUnit;
		private GameObject icon;

		public UnitMstCashModel mstCashModelList = new UnitMstCashModel();
		/// <summary>
		/// Ids of units placed in the main and sub decks, read by checkSetUnitDeck.
		/// </summary>
		private List<long> unitDeckMainDataList;
		private List<long> unitDeckSubDataList;
		public UnitSaleMstAccess unitSaleMstAccess = new UnitSaleMstAccess();
		public UserDataAccess userDataAccess = new UserDataAccess();
		public UserUnitDataAccess userUnitDataAccess = new UserUnitDataAccess();
		public UnitMstAccess unitMstAccess = new UnitMstAccess();
		public UnitDeckMainDataAccess unitDeckMainDataAccess = new UnitDeckMainDataAccess();
		public UnitDeckSubDataAccess unitDeckSubDataAccess = new UnitDeckSubDataAccess();
		/// <summary>
		/// The full unit list before any filter. remakeUnitIconList rebuilds myUnitModelList from
		/// it each time.
		/// </summary>
		private List<UnitIconButtonModel> cacheList = new List<UnitIconButtonModel>();

		/// <summary>
		/// Order matters here. mstCashModelList must be loaded before getMyUnitModelList
		/// initializes models with it, and both deck id lists must exist before
		/// execSortUnitDeckAndLock and CreateUnitCell call checkSetUnitDeck.
		/// </summary>
		public override void Show(object[] parameters = null)
		{
			base.Show();

			//各種データの初期化
			ResetData();
			attributePassList = new List<int>();
			skillPassList = new List<int>();
			abilityPassList = new List<int>();
			trapPassList = new List<int>();
			selectedColumnType = SortColumnTypeForUnit.None;
			selectedSortType = SortType.None;
			
			RalvizoSingletonMonoBehaviour<PopupManager>.Instance.SetObjInner(PupupInner);
			unitSellView = GetComponent<UnitSellView>();

			//ソートの初期化
			unitSortMenuModel.Reset();
			unitSortMenuModel.ResetTabButton();
			unitSortButtonView.Reset();

			//キャッシュの作成
			mstCashModelList = GetUnitCash();

			//UnitDeckMainDataListの作成
			unitDeckMainDataList = unitDeckMainDataAccess.GetUnitDeckMainDataByUserId()
				.Select(s => s.userUnitDataId).ToList();

			//UnitDeckSubDataListの作成
			unitDeckSubDataList = unitDeckSubDataAccess.GetUnitDeckSubDataByUserId()
				.Select(s => s.userUnitDataId).ToList();


			// getMyUnitModelList appends to the list ResetData just cleared, skipping units
			// without a master record.
			myUnitModelList = getMyUnitModelList(myUnitModelList);
			myUnitModelList = execSortUnitDeckAndLock(myUnitModelList);
			UnitLogic.SetAbilityDataUnitModel(myUnitModelList);

			//キャッシュの作成
			cacheList.Clear();
			// cacheList goes in as the first argument here. remakeUnitIconList passes the two
			// lists in the opposite order to rebuild the shown list.
			UnitLogic.createCacheList(cacheList, myUnitModelList);

			//OnScrollでの機能を設定
			scrollLoopLogic.Initialize(UnitListPrefab, scrolLoop, myUnitModelList);
			scrollLoopLogic.OnScrollUp = OnScrollUp;
			scrollLoopLogic.OnScrollDown = OnScrollDown;

			//ユニットがない場合、表示を出す
			unitSellView.SetActiveNoDataTile(myUnitModelList.Count);

			//UnitNumの表示
			userDataRecord = userDataAccess.GetUserData();
			unitSellView.SetUnitNum(myUnitModelList.Count, userDataRecord.maxUnit);

			// With no units, no sort is applied and no icons are loaded. The no-data tile has
			// already been set from the count.
			if(myUnitModelList.Count >= 1)
			{
				//一度ソート表示をしてからソートする。
				unitSortMenuModel.LoadSortData();
				unitSortMenuModel = unitSortMenuModel.GetFlushData();
				unitSortButtonView.OnChengeButtonTitle(unitSortMenuModel);
				// SortFilter ends in remakeUnitIconList, which rebuilds myUnitModelList from
				// cacheList and initializes the scroll again.
				SortFilter(unitSortMenuModel);
				
				// The coroutine gets its own copy, so replacing myUnitModelList while textures
				// load does not change what it iterates.
				StartCoroutine("GenerateViewSync", new List<UnitIconButtonModel>(myUnitModelList));
			}
			
		}

		/// <summary>
		/// Sprites are assigned and cells filled only after every texture request has finished.
		/// </summary>
		IEnumerator GenerateViewSync(List<UnitIconButtonModel> unitIconModelList)
		{
			//スクロールベース
			List<string> monsaterGameList = new List<string>();
			foreach (var p in unitIconModelList)
			{
				monsaterGameList.Add(p.UnitMst.image);
			}

			// Loads icon textures one at a time over several frames into iconTexture.
			// setUnitIconSprite uses only textures found there, so icons that failed to load keep
			// no sprite.
			iconTexture = new Dictionary<string, Texture2D>();
			foreach (var p in unitIconModelList)
			{
				// Each LoadNext is yielded, so loading spreads over frames. The using block
				// disposes the loader after its contents are detached.
				using(var txLoader = new TextureLoader(RalvizoSingletonMonoBehaviour<ViewElementEintity>.Instance.strUnitIconImagePath + p.UnitMst.image + ".png"))
				{
					while(txLoader.HasNext())
					{
						yield return txLoader.LoadNext();
					}
					foreach (var loaded in txLoader.DetachContents())
					{
						iconTexture[loaded.Key] = loaded.Value;
					}
				}
			}
			setUnitIconSprite();
			makeUnitIconList();

			yield break;
		}

		/// <summary>
		/// Each model whose texture is present gets a sprite covering the whole texture, with its
		/// pivot at the bottom-left corner because of Vector2.zero.
		/// </summary>
		private void setUnitIconSprite()
		{
			for(int i = 0; i < myUnitModelList.Count; i++)
			{
				if(iconTexture.ContainsKey(RalvizoSingletonMonoBehaviour<ViewElementEintity>.Instance.strUnitIconImagePath + myUnitModelList[i].UnitMst.image + ".png") == false) continue;
				
				var texture = iconTexture[RalvizoSingletonMonoBehaviour<ViewElementEintity>.Instance.strUnitIconImagePath + myUnitModelList[i].UnitMst.image + ".png"];
				myUnitModelList[i].unitIconSprite = Sprite.Create(texture, new Rect(0.0f, 0.0f, texture.width, texture.height), Vector2.zero);
			}
		}

		//SrcollViewの初期用
		private void makeUnitIconList()
		{
			// iNum counts the filled cells, so num is the row index. With 3 columns, the eighth
			// cell (iNum 7) gets row 7 / 3 = 2.
			int iNum = 0;
			int iCol = ListGeneratePoint.GetComponent<GridLayoutGroup>().constraintCount;
			List<GameObject> unitList = scrolLoop.GetObjList();

			// Stops at the shorter of the pool and the model list. Pooled cells beyond the model
			// count are not touched.
			for(int i = 0, max = unitList.Count, maxList = myUnitModelList.Count; i < max && i < maxList; i ++)
			{
				unitList[i].SetActive(true);
				int num = iNum / iCol;
				CreateUnitCell(myUnitModelList[i], unitList[i], num);
				iNum++;
			}
		}
		
		//上スクロール
		public void OnScrollUp(GameObject obj, UnitIconButtonModel model)
		{
			// Recycled cells always get row 0, whichever way the list scrolls.
			CreateUnitCell(model, obj, 0);
		}

		//下スクロール
		public void OnScrollDown(GameObject obj, UnitIconButtonModel model)
		{
			CreateUnitCell(model, obj, 0);
		}

		/// <summary>
		/// Sets a cell's look and tap handler. A unit in a deck takes precedence, then a locked
		/// (favorite) unit, then a selectable one, and only selectable cells call SelectUnit when
		/// tapped.
		/// </summary>
		public void CreateUnitCell(
			 UnitIconButtonModel unitIconButtonModel
			,GameObject unitIconObj
			,int iNum
		)
		{
			UnitIconButtonView v = unitIconObj.GetComponent<UnitIconButtonView>();
			v.SetUI(unitIconButtonModel, iNum);
			v.StartTween(false);
			v.SetActiveBadge(false, string.Empty);
			v.OnLongTapStart = ShowUnitDetail;

			UnitFavoriteDataRecord unit;
			UnitSelectionDataRecord unitSelectionData;
			// userUnitDataId is the key for both the favorite and the selection dictionaries in
			// the cache.
			v.unitIcon.SetActiveFavo(mstCashModelList.UnitFavoriteData.TryGetValue(v.unitIconButtonModel.UserUnitData.userUnitDataId, out unit));
			v.unitIcon.SetActiveSelection(mstCashModelList.UnitSelectionData.TryGetValue(v.unitIconButtonModel.UserUnitData.userUnitDataId, out unitSelectionData));

			//ステータス値の設定
			v.unitIcon.SetStatusValue(UnitLogic.GetUnitIconStatus(unitIconButtonModel, selectedColumnType));
			v.unitIcon.SetUnitStatus(
				selectedColumnType,
				UnitLogic.CheckUnitMaxLevel(unitIconButtonModel.UserUnitData.unitLevel, unitIconButtonModel.UnitMst));

			// Deck is checked first, so a unit that is both in a deck and a favorite shows the
			// deck caution.
			if(checkSetUnitDeck(unitIconButtonModel))
			{
				v.SetActiveBadge(false, string.Empty);
				v.SetGrayOut(true);
				v.SetEditIcon(true);
				v.OnClickIcon = OnClickDeckCaution;
			}
			else if(!CheckUnitIconTap(unitIconButtonModel))
			{
				v.SetActiveBadge(false, string.Empty);
				v.SetGrayOut(true);
				v.OnClickIcon = OnClickLockCaution;
			}
			else
			{
				v.SetEditIcon(false);
				v.OnClickIcon = OnClickIcon;

				// 選択ボタンの初期化
				int index = selectUnitList.IndexOf(unitIconButtonModel.UserUnitData.userUnitDataId);
				if(index != -1)
				{
					v.SetActiveBadge(true, (index + 1).ToString());
					v.SetGrayOut(true);
				}
				else
				{
					v.SetActiveBadge(false, string.Empty);
					v.SetGrayOut(false);
				}
			}
		}
		
		private void OnClickIcon(GameObject obj)
		{
			SelectUnit(obj);
		}
		
		/// <summary>
		/// Resources load asynchronously, and OnSuccess opens the popup. isUnitDetail is set before
		/// loading so taps are ignored in the meantime.
		/// </summary>
		public void ShowUnitDetail(GameObject icon)
		{
			if (isPopup)
			{
				return;
			}
			this.icon = icon;
			isUnitDetail = true;
			var v = icon.GetComponent<UnitIconButtonView>();
			showDetailUnit = v;

			SingletonGameObjectComponent<UnitDetailGetResource>.Instance.StartLoadResource(v.unitIconButtonModel, UnitDetailDesplay.Current, UnitDetailLayoutType.Normal, OnSuccess);
		}

		public void OnSuccess(UnitIconButtonModel res, UnitDetailDesplay desplay, UnitDetailLayoutType layoutType)
		{
			PopupUnitDetail.UnitDetailData unitDetailData = UnitLogic.GetUnitDetailData(res, desplay, layoutType);

			// The close handler is registered before opening, so OnPopupClose runs when this popup
			// closes.
			RalvizoSingletonMonoBehaviour<PopupManager>.Instance.unitDetail.OnPopupClose = OnPopupClose;
			RalvizoSingletonMonoBehaviour<PopupManager>.Instance.OpenUnitDetail(unitDetailData);
		}

		/// <summary>
		/// The list is rebuilt only when the favorite state changed, because that moves a unit
		/// between the selectable and locked groups. If the unit had a favorite record and the
		/// popup returns favorite = false, an update is offered.
		/// </summary>
		public void OnPopupClose(bool favorite, bool selection)
		{
			this.isUnitDetail = false;

			// お気に入りが変更された時にポップアップから出る
			bool isUnitListUpdate = false;
			// This compares against the cache before RefreshData reloads it below, so these two
			// steps must stay in this order.
			if(mstCashModelList.UnitFavoriteData.ContainsKey(showDetailUnit.unitIconButtonModel.UserUnitData.userUnitDataId))
			{
				if(!favorite)
				{
					isUnitListUpdate = true;
				}
			}
			else
			{
				if(favorite)
				{
					isUnitListUpdate = true;
				}
			}
			showDetailUnit.unitIcon.SetActiveSelection(selection);
			mstCashModelList.RefreshData();

			if(isUnitListUpdate)
			{
				// A notice popup whose callback, UpdateUnitListView, rebuilds the list.
				RalvizoSingletonMonoBehaviour<PopupManager>.Instance.MakePopup("", PopUpUnitUpdate, PopupManager.EnumTitle.Off , UpdateUnitListView);
			}
		}

		public void UpdateUnitListView()
		{
			// A visible badge means the unit is selected. SelectUnit then removes it, because
			// isUnitDetail is already false, so a newly locked unit does not stay in the sale.
			var v = icon.GetComponent<UnitIconButtonView>();
			if(v.objBadge.activeSelf)
			{
				SelectUnit(icon);
			}
			myUnitModelList.Clear();
			// Reloads the units from storage. remakeUnitIconList then applies the filters and the
			// deck and lock ordering.
			myUnitModelList = getMyUnitModelList(myUnitModelList);

			//キャッシュの作成
			cacheList.Clear();
			UnitLogic.createCacheList(cacheList, myUnitModelList);
			
			remakeUnitIconList();
		}

		/// <summary>
		/// Appends to the given list without clearing it, so callers clear it first. Only units
		/// with status UnitStatus.None are read, newest createdTime first.
		/// </summary>
		private List<UnitIconButtonModel> getMyUnitModelList(List<UnitIconButtonModel> tempOriginalUnitModelList)
		{
			// ユニットの取得の取得
			List<UserUnitDataRecord> unitDataList = userUnitDataAccess.GetUserUnitDataListByUnitStatus((int)UnitStatus.None);

			foreach(var item in unitDataList.OrderByDescending(o => o.createdTime))
			{
				var iconModel = new UnitIconButtonModel();
				iconModel.Initialize(item, mstCashModelList);
				if(iconModel.UnitMst == null) continue;
				tempOriginalUnitModelList.Add(iconModel);
			}

			return tempOriginalUnitModelList;
		}

		// ユニットデッキに登録したユニットをソートして一番最後に表示
		// ロックしたユニットをソートして一番最後に表示
		public List<UnitIconButtonModel> execSortUnitDeckAndLock(List<UnitIconButtonModel> tempOriginalUnitModelList)
		{
			// Splits the list into three groups while keeping order within each: selectable, then
			// locked, then in a deck. [A deck, B, C favorite, D] becomes [B, D, C, A]. The input
			// list is not changed.
			List<UnitIconButtonModel> deckedList = new List<UnitIconButtonModel>();
			List<UnitIconButtonModel> rockedList = new List<UnitIconButtonModel>();
			List<UnitIconButtonModel> noRockedList = new List<UnitIconButtonModel>();
	 		// ソートを掛ける
			foreach(UnitIconButtonModel model in tempOriginalUnitModelList)
			{
				if(checkSetUnitDeck(model))
				{
					deckedList.Add(model);
				}
				else if(!CheckUnitIconTap(model))
				{
					rockedList.Add(model);
				}
				else
				{
					noRockedList.Add(model);
				}
			}

			//元となるソート済みリストを作る
			foreach(UnitIconButtonModel model in rockedList)
			{
				noRockedList.Add(model);
			}
			foreach(UnitIconButtonModel model in deckedList)
			{
				noRockedList.Add(model);
			}

			return noRockedList;
		}

		// ユニットのロックチェック
		public bool CheckUnitIconTap(UnitIconButtonModel unitIconButtonModel)
		{
			// お気に入りのチェック
			bool flagTap = true;
			// Returns true when the unit may be selected for sale. Any favorite record makes it
			// false, whatever the record holds.
			UnitFavoriteDataRecord unitBook;

			if (mstCashModelList.UnitFavoriteData.TryGetValue(unitIconButtonModel.UserUnitData.userUnitDataId, out unitBook))
			{
				// お気に入りでNGのフラグ
				flagTap = false;
			}

			return flagTap;
		}

		// デッキ配置されているかのチェック 
		private bool checkSetUnitDeck(UnitIconButtonModel unitIconButtonModel)
		{
			// True when the id is in either deck list. Both lists are built in Show.
			bool flagmain = false;
			// メインでのチェック
			if( unitDeckMainDataList.Contains(unitIconButtonModel.UserUnitData.userUnitDataId) )
			{
				// NGの切り替え
				flagmain = true;
			}

			bool flagsub = false;
			// サブでのチェック
			if( unitDeckSubDataList.Contains(unitIconButtonModel.UserUnitData.userUnitDataId) )
			{
				// NGの切り替え
				flagsub = true;
			}

			return flagmain || flagsub;
		}

		/// <summary>
		/// Clears the selection and the shown list, shows the max and 0, and disables the sell and
		/// reset buttons because the selection is now empty. It also clears isSell.
		/// </summary>
		private void ResetData()
		{
			isSell = false;
			isShow = false;
			isUnitDetail = false;
			isPopup = false;
			selectUnitList.Clear();
			myUnitModelList.Clear();
			SetUITotalMoney("0");
			SetUISelection(UnitLogic.SelectUnitSaleMax.ToString(),"0");
			CheckOkButton();
			CheckResetButton();
		}

		public void SelectUnit(GameObject obj)
		{
			if(isUnitDetail)
			{
				return;
			}

			// flag records that this tap removed the unit, so the same tap does not add it again.
			bool flag = false;
			UnitIconButtonView unit = obj.GetComponent<UnitIconButtonView>();
			//選択除外リストの選定
			for(int i = selectUnitList.Count - 1; i >= 0 ; i--)
			{
				// Scans from the end so removals during the loop do not skip entries.
				if(selectUnitList[i] == unit.unitIconButtonModel.UserUnitData.userUnitDataId)
				{
					unit.SetActiveBadge(false, string.Empty);
					unit.SetGrayOut(false);

					selectUnitList.Remove(unit.unitIconButtonModel.UserUnitData.userUnitDataId);
					flag = true;
				}
			}

			//選択除外にない場合のみ
			if(!flag && UnitLogic.SelectUnitSaleMax > selectUnitList.Count)
			{
				// A new id is added only below the cap. At the cap, tapping an unselected unit
				// just refreshes the display.
				selectUnitList.Add(unit.unitIconButtonModel.UserUnitData.userUnitDataId);
			}

			//全体の選定処理
			List<GameObject> unitList = scrolLoop.GetObjList();

			// Marks only the selected cells. A removed unit was cleared above, and later badges
			// are renumbered: with X, Y, Z selected as 1, 2, 3, removing X shows Y as 1 and Z as
			// 2.
			for(int i = 0, max = unitList.Count , maxList = myUnitModelList.Count; i < max && i < maxList; i ++)
			{
				var v = unitList[i].GetComponent<UnitIconButtonView>();
				int index = selectUnitList.IndexOf(v.unitIconButtonModel.UserUnitData.userUnitDataId);
				if(index != -1)
				{
					v.SetActiveBadge(true, (index + 1).ToString());
					v.SetGrayOut(true);
				}
			}
			// The total is recomputed from the whole selection on every tap.
			SetUITotalMoney(getAllGold().ToString());
			CheckOkButton();
			CheckResetButton();
			SetUISelection(UnitLogic.SelectUnitSaleMax.ToString(),selectUnitList.Count.ToString());
		}

		public void OnClickReset()
		{
		}

		public void OnClickSell()
		{
			if(isSell)
			{
				return;
			}

			if(selectUnitList.Count == 0)
			{
				return;
			}
			//サーバ処理

			
			Action<UnitSaleDataRes> onSuccess = (res) =>
			{
				// Deletes the selection records and the user unit records for the ids the server
				// returns, then reloads user data so gold is current.
				SingletonMonoBehaviour<SoundManager>.Instance.Play(Sound.Main.Se_Eff_Gold);
				UnitSelectionDataAccess unitSelectionData = new UnitSelectionDataAccess();
				ArrayList userUnitDataIdList = new ArrayList();
				foreach(var d in res.userUnitDataList)
				{
					userUnitDataIdList.Add(d.userUnitDataId);
				}
				unitSelectionData.DeleteUnitSelectionDataByIdList((object[])userUnitDataIdList.ToArray(typeof(object)));
				userUnitDataAccess.DeleteUserUnitDataByUserUnitDataIdList((object[])userUnitDataIdList.ToArray(typeof(object)));
				userDataRecord = userDataAccess.GetUserData();

				// ResetData clears the selection and isSell. The list is then rebuilt from
				// storage, so sold units disappear.
				ResetData();
				myUnitModelList.Clear();
				myUnitModelList = getMyUnitModelList(myUnitModelList);
				//キャッシュの作成
				cacheList.Clear();
				UnitLogic.createCacheList(cacheList, myUnitModelList);
				remakeUnitIconList();
				mstCashModelList.RefreshData();

				RalvizoSingletonMonoBehaviour<HeaderManager>.Instance.SetHeaderDataFromStorage();
				// The sell popup closes after a 0.5 second delay.
				StartCoroutine(finishSellClosePopup());
			};

			Action<AppResErrorContainer> onFailure = (error) =>
			{
				isSell = false;
				return;
			};
			// Set just before the request. onFailure clears it so the player can retry.
			isSell = true;
			UnitService.SetUnitSale(selectUnitList.ToArray(), onSuccess, onFailure);
		}

		IEnumerator finishSellClosePopup()
		{
			yield return new WaitForSeconds(0.5f);
			PopUpUnitSell.GetComponent<PopupInner>().ClosePopup();
		}

		public void SetUITotalMoney(string strMoney)
		{
			
			textTotalMoney.text = strMoney;
		}

		public void SetUISelection(string strMax,string strValue)
		{
			textSelectionMax.text = strMax;
			textSelectionValue.text = strValue;
		}
		
		// ボタンアクション
		public void OnClickSellButton()
		{
			// The coroutine waits one frame before checking, and only then reads isUnitDetail.
			StartCoroutine(checkOpenUnitSell());
		}

		IEnumerator checkOpenUnitSell()
		{
			yield return null;

			if(isUnitDetail)
			{
				yield break;
			}

			if(selectUnitList.Count == 0)
			{
				yield break;
			}

			// Stays true until the confirmation popup opens or a caution popup's close callback
			// clears it.
			isPopup = true;

			//レアリティチェック
			if(checkMaterialUnitRarity(UnitLogic.UnitSellCautionRarity))
			{
				OpenPopUpSellCaution();
				yield break;
			}

			//EXPチェック
			string expCaution = checkExpValue();
			if(expCaution != string.Empty)
			{
				OpenPopUpSellExpCaution(expCaution);
				yield break;
			}

			OpenPopUpUnitSellConfirm();
			yield break;
		}

		public void OpenPopUpExpConfirm()
		{
			PopupInner popup = PopUpSellCaution.GetComponent<PopupInner>();
			// The close callback is set before closing, so closing the rarity caution continues to
			// the experience check instead of only clearing isPopup.
			popup.popupFrame.closeButtonOnClick = checkPopUpExpConfirm;
			PopUpSellCaution.GetComponent<PopupInner>().ClosePopup();
		}

		private void checkPopUpExpConfirm()
		{
			string expCaution = checkExpValue();
			if(expCaution != string.Empty)
			{
				OpenPopUpSellExpCaution(expCaution);
				return;
			}

			OpenPopUpUnitSellConfirm();
		}

		public void OpenPopUpSellCaution()
		{
			RalvizoSingletonMonoBehaviour<PopupManager>.Instance.MakePopup("",PopUpSellCaution ,PopupManager.EnumTitle.Off, closeButtonOnClick);
		}

		public void OpenPopUpSellExpCaution(string expCaution)
		{
			// The built message is used as the key for the localized lookup.
			txtExpCaution.text = T.Get().GetString(expCaution);
			RalvizoSingletonMonoBehaviour<PopupManager>.Instance.MakePopup("",PopUpSellExpCaution ,PopupManager.EnumTitle.Off, closeButtonOnClick);
		}

		private string checkExpValue()
		{
			bool unitLevelFlag = false;
			bool skillLevelFlag = false;
			foreach(long s in selectUnitList)
			{
				var userUnit = userUnitDataAccess.GetUserUnitData(s);
				// A unit counts as having experience at level 2 or more, or at level 1 with
				// positive experience. Level 1 with 0 experience does not count, and level 1 with
				// 5 does.
				if(userUnit.unitLevel > 1 || (userUnit.unitLevel == 1 && userUnit.unitLevelExp > 0))
				{
					unitLevelFlag = true;
				}
				if(userUnit.skillLevel > 1 || (userUnit.skillLevel == 1 && userUnit.skillLevelExp > 0))
				{
					skillLevelFlag = true;
				}
			}

			// Empty when no unit has either kind of experience. Otherwise it holds one line per
			// kind followed by a closing question.
			string text = string.Empty;
			if(unitLevelFlag)
			{
				text += "<color=red>ユニットEXP</color>を獲得しているユニットが含まれています。\n";
			}
			if(skillLevelFlag)
			{
				text += "<color=red>スキルEXP</color>を獲得しているユニットが含まれています。\n";
			}
			if(text != string.Empty)
			{
				text += "\nよろしいでしょうか？";
			}

			return text;
		}

		public void OpenPopUpUnitSellConfirm()
		{
			// textHaveMoney gets the current gold, and textBeforeHaveMoney gets the current gold
			// plus the sale total.
			isPopup = false;
			textHaveMoney.text = userDataRecord.gold.ToString();
			textBeforeHaveMoney.text = (userDataRecord.gold + getAllGold()).ToString();
			RalvizoSingletonMonoBehaviour<PopupManager>.Instance.MakePopup("",PopUpUnitSell ,PopupManager.EnumTitle.Off, closeButtonOnClick);
		}
		
		// Popupを閉じる時の処理
		private void closeButtonOnClick()
		{
			// Close callback for the caution and confirmation popups. Clearing the flag lets long
			// taps open unit details again.
			this.isPopup = false;
		}

		// 戻る処理
		public override void BackPage()
		{
			// Back handling goes in priority order: an error popup blocks it, then an open unit
			// detail is closed, then the topmost active popup is closed. Only when none of these
			// applies does the page switch.
			if(FindObjectsOfType<AppErrorPopupController>().Length > 0)
			{
				return;
			}
			var v = (PopupUnitDetail)FindObjectOfType(typeof(PopupUnitDetail));
			if(v != null && v.isOpen)
			{
				v.CloseTweenScale();
				v.SetActiveUnitBackEffCover(false);
				return;
			}
			// ポップアップの削除
			for(int i = RalvizoSingletonMonoBehaviour<PopupManager>.Instance.objListViewingPopup.Count ; i > 0 ; i--)
			{
				// Scans from the most recently opened popup and closes only the first active one.
				if(RalvizoSingletonMonoBehaviour<PopupManager>.Instance.objListViewingPopup[i - 1].GetComponent<PopupInner>().isActiveAndEnabled)
				{
					RalvizoSingletonMonoBehaviour<PopupManager>.Instance.objListViewingPopup[i - 1].GetComponent<PopupInner>().ClosePopup();
					return;
				}
			}

			SingletonMonoBehaviour<SoundManager>.Instance.Play(Sound.Main.Se_Ui_Close);
			
			SingletonGameObjectComponent<PageSwitcher>.Instance.SwitchPage("UnitTopPage");
		}

		// Okボタン
		public void CheckOkButton()
		{
			// Sell and reset are enabled only while something is selected.
			if(selectUnitList.Count == 0)
			{
				buttonSell.GetComponent<Button>().interactable = false;
				return;
			}
			buttonSell.GetComponent<Button>().interactable = true;
		}

		// Resetボタン
		public void CheckResetButton()
		{
			if(selectUnitList.Count == 0)
			{
				buttonReset.GetComponent<Button>().interactable = false;
				return;
			}
			buttonReset.GetComponent<Button>().interactable = true;
		}

		private UnitMstCashModel GetUnitCash()
		{
			// Builds a fresh cache with master data loaded through getMstData.
			var mstCashTmp = new UnitMstCashModel();
			mstCashTmp.getMstData();

			return mstCashTmp;
		}
		
		/// <summary>
		/// Sums the sale price looked up by each selected unit's rarity. Two units whose rarity
		/// sells for 100 give 200.
		/// </summary>
		private int getAllGold()
		{
			var unitSaleMst = unitSaleMstAccess.GetAllDataKeyRarity();
			int allGold = 0; 
			foreach(long s in selectUnitList)
			{
				UserUnitDataRecord userUnit = userUnitDataAccess.GetUserUnitData(s);
				var unit = mstCashModelList.UnitMstAll[userUnit.unitMstId];
				allGold += unitSaleMst[unit.rarity].price;
			}
			return allGold;
		}

		private bool checkMaterialUnitRarity(int rarity)
		{
			// Returns true as soon as one selected unit has a rarity at or above the threshold.
			foreach(long s in selectUnitList)
			{
				UserUnitDataRecord userUnit = userUnitDataAccess.GetUserUnitData(s);
				var unit = mstCashModelList.UnitMstAll[userUnit.unitMstId];
				if(unit.rarity >= rarity)
				{
					return true;
				}
			}
			return false;
		}

		//----------------------------------------
		// ユニットソート用メソッド
		//----------------------------------------
		public void OnPopupUnitSort()
		{
			// Opens the sort popup with its title shown and no close callback.
			RalvizoSingletonMonoBehaviour<PopupManager>.Instance.MakePopup("ユニットソート", popupUnitSort, PopupManager.EnumTitle.On, null);
		}

		// ソートの実行
		public void ExecSort(UnitSortMenuModel model)
		{
			// ソート情報を保存
			model.SaveSortData();
			
			// ソート情報を反映
			SortFilter(model);

			// ソートボタンのタイトル変更
			unitSortButtonView.OnChengeButtonTitle(model);
		}

		// ソート処理
		public void SortFilter(UnitSortMenuModel model)
		{
			// 属性設定
			attributePassList = model.ElementPassList;

			// スキル設定
			skillPassList = model.SkillPassList;

			// アビリティ・トラップ設定
			abilityPassList = model.AbilityPassList;
			trapPassList = model.TrapPassList;

			// データ領域設定
			selectedColumnType = model.SelectedColumnType;
			// These values take effect only through the remakeUnitIconList call that follows.
			// ExecSort saves them first, so LoadSortData in a later Show restores them.
			selectedSortType = model.SelectedSortType;

			// ソート再表示
			remakeUnitIconList();
		}

		// 表示用データ再読み込み
		public void ShowSelectionUnit()
		{
			// Ignored until the list has been built once.
			if(!isShow)
			{
				return;
			}

			SingletonMonoBehaviour<SoundManager>.Instance.Play(Sound.Main.Se_Ui_Select);
			remakeUnitIconList();
		}

		// ユニットリストの再度作成
		private void remakeUnitIconList()
		{
			// The deck and lock ordering runs after sorting, so those groups stay at the end
			// whatever column is sorted. The scroll is then initialized again on the new list.
			isShow = true;
			// 表示用リストを再作成
			myUnitModelList.Clear();
			UnitLogic.createCacheList(myUnitModelList, cacheList);

			// ユニット顔グラフィック取得
			setUnitIconSprite();

			// ソートやフィルターの実行
			scrolLoop.ResetScroll();
			execSortAndFilter();
			execSelectionFilter();
			myUnitModelList = execSortUnitDeckAndLock(myUnitModelList);

			// スクロールビューの初期化
			scrollLoopLogic.Initialize(UnitListPrefab, scrolLoop, myUnitModelList);
			makeUnitIconList();
			unitSellView.SetUnitNum(myUnitModelList.Count, userDataRecord.maxUnit);
		}

		private void execSortAndFilter()
		{
			// With an empty attribute list, every filter and the column sort are skipped, and the
			// list keeps the order from cacheList.
			if(attributePassList.Count == 0)
			{
				return;
			}

			// Each step returns a sequence that is materialized only by the ToList below.
			IEnumerable<UnitIconButtonModel> iconList = myUnitModelList;
			// 属性ソート
			iconList = UnitSortUtility.filterAttributeType(iconList, attributePassList);

			// スキルソート
			iconList = UnitSortUtility.filterSkillType(iconList, skillPassList);

			// アビリティ・トラップソート
			iconList = UnitSortUtility.filterAbilityType(iconList, abilityPassList, trapPassList);
			
			// ソート列ソート
			iconList = UnitSortUtility.sortColumnType(iconList, selectedColumnType, selectedSortType);

			// リストに変換
			myUnitModelList = iconList.ToList();
		}

		private void execSelectionFilter()
		{
			// With the toggle on, only units that have a selection record stay. The loop runs
			// backward so RemoveAt does not skip entries.
			var toggle = toggleSelection.GetComponent<Toggle>();
			// 選出外フィルターオンの場合
			if(toggle.isOn)
			{
				// 選出外を削除
				for(int i = myUnitModelList.Count -1; i>= 0; i--)
				{
					// 選出外の場合はリストから除外する
					if(!mstCashModelList.UnitSelectionData.ContainsKey(myUnitModelList[i].UserUnitData.userUnitDataId))
					{
						myUnitModelList.RemoveAt(i);
					}
				}
			}
		}
		
		public void OnClickResetSort()
		{
			// Resets only the menu model. The shown list is not sorted again here.
			SingletonMonoBehaviour<SoundManager>.Instance.Play(Sound.Main.Se_Ui_Select);
			unitSortMenuModel.Reset();
		}

		// デッキ編成中ポップアップ
		public void OnClickDeckCaution(GameObject obj)
		{
			// Shows the message with a scale tween, and CallbackCaution hides it when the tween
			// finishes.
			txtCaution.text = T.Get().GetString("パーティーに編成されているため\n選択できません");
			tweenScale.gameObject.SetActive(true);
			// A listener is added on every tap. CallbackCaution removes all of them, so they do
			// not pile up between taps.
			tweenScale.onFinished.AddListener(CallbackCaution);
			tweenScale.ResetBegin();
			tweenScale.Play(uTools.PlayDirection.Forward);
		}

		// ユニットロックポップアップ
		public void OnClickLockCaution(GameObject obj)
		{
			txtCaution.text = T.Get().GetString("ロックされているため\n選択できません");
			tweenScale.gameObject.SetActive(true);
			tweenScale.onFinished.AddListener(CallbackCaution);
			tweenScale.ResetBegin();
			tweenScale.Play(uTools.PlayDirection.Forward);
		}

		private void CallbackCaution()
		{
			// Rewinds the tween and hides its object, so the next caution starts from the
			// beginning.
			tweenScale.onFinished.RemoveAllListeners();
			tweenScale.ResetBegin();
			tweenScale.gameObject.SetActive(false);
		}
	}
}
