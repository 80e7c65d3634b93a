/*
 * Runs the accepted-friend list page. Show takes any cached unit-icon texture map from the page
 * parameters, resets the sort to LoginDesc and starts MakeList, which counts friends, fetches the
 * first page, sets the counters and wires the pager. Page buttons, sort changes and ReMakeList
 * each fetch one page by first index and SortType and pass it to GenerateViewSync, which loads
 * icons and reward sprites and then reuses, hides or creates rows. A row click requests that
 * user's data and opens the detail popup; BackPage returns the texture map to FriendMainPage
 * inside the same parameter array.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace Ralvizo
{
	public class FriendListController : PageRoot, IFriendPopUpEventHandler
	{
		public GameObject objList;
		public GameObject PopupInner;
		public PopupButton popupButton;

		public GameObject objListPrefab;
		public GameObject objGrid;

		public int iNum;

		public Sprite spriteUnit;

		[SerializeField]
		private GameObject
			buttonSort;
		
		[SerializeField]
		private GameObject
			buttonRank;

		/// <summary>
		/// 親ページから引き継いだ上で、子ページでも必要なものを使用するとき用
		/// </summary>
		[HideInInspector]
		private object[]
			objParameters;

		/// <summary>
		/// Keyed by friendMeterFullTankCount and filled in MakeList; GenerateViewSync and
		/// setFriendUI index it, so MakeList must run before any page is built.
		/// </summary>
		Dictionary<int, FriendMeterRewardMstRecord> rewardMstList;

		/// <summary>
		/// ページング用ユーティリティクラス
		/// </summary>
		[SerializeField]
		PagerUtility
			pagerUtility;

		// 全アイコン画像リスト
		public IDictionary<string, Texture2D> UnitIconTexture;
		
		// フレンドの総数
		private int friendDataCount;
		
		// フレンド数の表示テキスト
		public Text textFriendNum;
		public Text textFriendMax;

		// フレンドがいなかった時に表示するUIのオブジェクト
		public GameObject noDataTitle;

		/// <summary>
		/// Passed as is to GetFriendDataListSortPager, which applies the order.
		/// </summary>
		public enum FriendListSortType
		{
			LoginAsc,
			LoginDesc,
			RankAsc,
			RankDesc
		};

		public FriendListSortType SortType;

		/// <summary>
		/// Rows in use, in display order; rows hidden by GenerateViewSync leave this list but stay
		/// under objGrid as inactive objects.
		/// </summary>
		private List<FriendListButtonView> friendCellList = new List<FriendListButtonView> ();

		#region Lazy

		private FriendDataAccess _cFriendDataAccess;
		private FriendLogic _cFriendLogic;
		
		private UserDataAccess userDataAccess = new UserDataAccess ();
		private UnitMstAccess unitMstAccess = new UnitMstAccess ();

		private FriendDataAccess friendDataAccess {
			get {
				return _cFriendDataAccess ?? (_cFriendDataAccess = new FriendDataAccess ());
			}
		}
	
		private FriendLogic cFriendLogic {
			get {
				return _cFriendLogic ?? (_cFriendLogic = new FriendLogic ());	
			}
		}
		#endregion
		
		public override void Show (object[] parameters = null)
		{
			base.Show ();

			// Kept for BackPage. The map sits in slot 0 of a one-element array or slot 2 of a
			// longer one; two-element, empty or null parameters carry none and UnitIconTexture
			// keeps its value.
			objParameters = parameters;
			
			//アイコンセットなしで戻ってきた
			if (objParameters != null && objParameters.Length == 1) {
				UnitIconTexture = objParameters [0] as IDictionary<string, Texture2D>;
			} else if (objParameters != null && objParameters.Length > 2) {
				UnitIconTexture = objParameters [2] as IDictionary<string, Texture2D>;
			}
			
			PopupManager.Instance.SetObjInner (PopupInner);

			// Set before MakeList because its first-page query reads SortType.
			SortType = FriendListSortType.LoginDesc;

			StartCoroutine (MakeList ());
		}

		/// <summary>
		/// Loads the first page and sets the count, the pager and the rows. If fetching fails, the
		/// count drops to 0 and the list is empty.
		/// </summary>
		public IEnumerator MakeList ()
		{
			//ローディング表示
			PopupManager.Instance.SetActiveLoading (true, false);

			// The count and the first page both use the ACCEPT status; the page starts at index 0
			// and holds at most MaxListNumOnePage records.
			IEnumerable<RelationshipDataRecord> relationShipDataRecordList = null;
			// 0件見つかったらfriendDataをnullにしないといけない
			try {
				// フレンドの総数を取得
				friendDataCount = friendDataAccess.GetRelationshipDataCount ("ACCEPT");

				// フレンドデータを取得
				relationShipDataRecordList = friendDataAccess.GetFriendDataListSortPager ("ACCEPT", 0, pagerUtility.MaxListNumOnePage, SortType);
			} catch (Exception ex) {
				Debug.LogError ("フレンドデータ取得エラー = " + ex.Message);
				friendDataCount = 0;
				relationShipDataRecordList = Enumerable.Empty<RelationshipDataRecord> ();
			}
			// ユーザーデータを取得
			var userDataRecord = userDataAccess.GetUserData ();
			var friendMeterRewardMstList = friendDataAccess.GetFriendMeterRewardMst ();
			// ToDictionary throws ArgumentException if two records share a
			// friendMeterFullTankCount, and a row whose friendMeterRewardCurrentCount has no match
			// throws KeyNotFoundException later.
			rewardMstList = friendMeterRewardMstList.ToDictionary (r => r.friendMeterFullTankCount);
			// フレンド数を取得し、UIにセットする
			SetUI (friendDataCount.ToString (), userDataRecord.maxFriend.ToString ());

			// 現在のページを１ページ目にリセットする
			pagerUtility.SetCurrentPage (1);
			// ページングUI初期化
			pagerUtility.Initialize (friendDataCount, true);
			// ページングボタン押下時の処理を登録
			// Each handler is removed before it is added, so a second MakeList on this same pager
			// still leaves one handler per button.
			pagerUtility.OnLeftButtonClickedEvent -= OnClickPreviousPageButton;
			pagerUtility.OnRightButtonClickedEvent -= OnClickNextPageButton;
			pagerUtility.OnLeftButtonClickedEvent += OnClickPreviousPageButton;
			pagerUtility.OnRightButtonClickedEvent += OnClickNextPageButton;

			// MakeList yields one frame and ends without waiting for the rows.
			StartCoroutine (GenerateViewSync (relationShipDataRecordList));
			yield return null;
		}

		/// <summary>
		/// Loads unit icons and reward sprites, then reuses existing rows for the new records in
		/// order, hides and drops the surplus, and creates rows for the rest.
		/// </summary>
		IEnumerator GenerateViewSync (IEnumerable<RelationshipDataRecord> relationshipDataRecordList)
		{
			// 読み込みが終わるまで待つ
			List<string> arrTexture = new List<string> ();
			// Each unit's asset name and icon path list is registered with ViewElementEintity
			// before the loader asks it for the paths to fetch.
			List<UnitMstRecord> listUnitMst = new List<UnitMstRecord> ();
			foreach (int r in relationshipDataRecordList.Select(r=>r.unitMstId)) {
				var cUnit = unitMstAccess.GetDataByUnitMstId (r);
				listUnitMst.Add (cUnit);
			}
			foreach ( var unit in listUnitMst ) {
				string strAssetFile = string.Empty;
				strAssetFile = LoadResourceManager.Instance.AssetUnitIconFileNameConvertOfThumbnail (unit.image);
				List< string > strPath = LoadResourceManager.Instance.GetAssetListUnitIconImagePath (strAssetFile);
				ViewElementEintity.Instance.SetUnitInfo (strAssetFile,
				                                         unit.id,
				                                         unit.element,
				                                         unit.rarity,
				                                         unit.maxRarity,
				                                         strPath);
			}
			Lorroren.ResourceManager.TextureLoader loader = LoadResourceManager.Instance.GetTextureLoader (ResourcesConst.UnitIconTexture);
			// The icon load finishes before UnitIconTexture is replaced.
			yield return StartCoroutine(loader.LoadAssetsFromServer(ViewElementEintity.Instance.GetStrExistUnitIconImagePath()));
			
			// setFriendUI indexes this map with strUnitIconImagePath + image + ".png"; a missing
			// texture makes that lookup throw.
			UnitIconTexture = loader.Assets;
			// The rows read the reward sprites as they are set, so those are loaded first.
			foreach (RelationshipDataRecord data in relationshipDataRecordList) {
				// Started once per record, even when records share a reward.
				FriendMeterRewardMstRecord rewardMst = rewardMstList [data.friendMeterRewardCurrentCount];
				yield return StartCoroutine (loadRewardSprite (rewardMst));
			}
			ArrayList arr = new ArrayList ();
			// Reuse pass: while records remain, the next row is updated with the record at the
			// same index, since the Contains test holds for every in-range index; rows past the
			// record count are hidden, collected in arr and removed from friendCellList.
			int iNum = 0;
			foreach (FriendListButtonView v in this.friendCellList) {
				if (iNum < relationshipDataRecordList.Count () && relationshipDataRecordList.Select (r => r.unitMstId).Contains (relationshipDataRecordList.ElementAt (iNum).unitMstId)) {
					update (v, relationshipDataRecordList.ElementAt (iNum), iNum);
					iNum++;
				} else {
					v.gameObject.SetActive (false);
					arr.Add (v);
				}
			}
			this.friendCellList.RemoveAll (i => arr.Contains (i));
			
			// Create pass: records at or past the number of kept rows get new rows. Example: 2
			// rows and 5 records update rows 0 and 1 and create 2, 3 and 4; 5 rows and 3 records
			// update three, hide two and create none.
			int iCount = 0;
			int iOriCount = this.friendCellList.Count;
			if (relationshipDataRecordList.Count () > iOriCount) {
				foreach (RelationshipDataRecord data in relationshipDataRecordList) {
					if (iCount >= iOriCount) {
						create (data, iCount);
					}
					iCount++;
				}
			}
		}

		public void create (RelationshipDataRecord model, int iNum)
		{
			// オブジェクト生成
			GameObject listObj = GameObject.Instantiate (objListPrefab);
			// The object name holds the user id as text; worldPositionStays false keeps the
			// prefab's local layout under the grid.
			listObj.name = model.userId.ToString ();
			Transform tf = listObj.transform;
			tf.SetParent (objGrid.transform, false);
			FriendListButtonView listPrefab = listObj.GetComponent<FriendListButtonView> ();
			// Only new rows build a unit icon; reused rows keep theirs.
			listPrefab.MakeUnitIcon ();
			// 表示
			listPrefab.StartAnim (iNum);
			setFriendUI (listPrefab, model, iNum);
			friendCellList.Add (listPrefab);
		}

		/// <summary>
		/// Refills a kept row for another record: renames it to the new user id, ensures it is
		/// active and restarts its tween.
		/// </summary>
		public void update(FriendListButtonView listPrefab, RelationshipDataRecord model, int iNum) {
			listPrefab.name = model.userId.ToString ();
			listPrefab.gameObject.SetActive (true);
			// 表示
			listPrefab.StartAnim (iNum);
			setFriendUI (listPrefab, model, iNum);
		}

		public void setFriendUI(FriendListButtonView listPrefab, RelationshipDataRecord model, int iNum) {
			// The record's friendMeterRewardCurrentCount picks the reward whose
			// friendMeterFullTankCount equals it.
			FriendMeterRewardMstRecord rewardMst = rewardMstList [model.friendMeterRewardCurrentCount];

			// The meter maximum is an integer division: 300 total points over a full-tank count of
			// 3 gives 100, 250 over 3 gives 83, and the meter shows full only when
			// friendMeterPoint equals that quotient.
			listPrefab.GetComponent<FriendListButtonView> ().SetUIPlayer (
				model.name,
				model.rank.ToString (),
				model.comment,
				TextUtilty.TimeDiffToString (model.lastLoginTime),
				ColosseumIconLoader.Instance.GetColosseumClassSprite (model.colosseumClassMstId),
				getFriendMeterRewardSprite(rewardMst),
				model.friendMeterPoint,
				rewardMst.friendMeterTotalPointCount / rewardMst.friendMeterFullTankCount // 最大値は常に満タン個所でfriendMeterPointが等しい
			);

			var unitMaster = unitMstAccess.GetDataByUnitMstId (model.unitMstId);
			var iconTexture = UnitIconTexture [ViewElementEintity.Instance.strUnitIconImagePath + unitMaster.image + ".png"];
			
			var data = new UnitIcon.UnitIconData ();
			data.iLv = model.unitLevel;
			data.iStar = unitMaster.rarity;
			data.iStarMax = unitMaster.maxRarity;
			data.iElement = unitMaster.element;
			// A new sprite covering the whole texture, pivot at the bottom-left, is made on every
			// fill, reused rows included.
			data.spriteUnit = Sprite.Create (iconTexture, new Rect (0f, 0f, iconTexture.width, iconTexture.height), Vector2.zero);
			listPrefab.GetComponent<FriendListButtonView> ().SetUIUnit (data);
			listPrefab.GetComponent<FriendListButtonView> ().SetNewIcon (model.viewFlag);
			listPrefab.GetComponent<FriendListButtonView> ().SetLastLoginTime (model.lastLoginTime);
			// Cleared first because rows are reused across pages and sorts; otherwise one click
			// would open details for each user the row has shown.
			listPrefab.GetComponent<Button> ().onClick.RemoveAllListeners ();
			listPrefab.GetComponent<Button> ().onClick.AddListener (
				() => {					
				// The closure captures this record's id and icon data; the colosseum sprite is
				// fetched again at click time.
				OpenUserDetail (model.userId, data, ColosseumIconLoader.Instance.GetColosseumClassSprite (model.colosseumClassMstId));
			}
			);	
		}
		
		/// <summary>
		/// 次のページに遷移するときの処理
		/// </summary>
		/// <param name="listNum">リストに表示する数.</param>
		/// <param name="firstIndex">最初に表示するユニットのインデックス.</param>
		private void OnClickNextPageButton (int firstIndex, int listNum)
		{
			//ローディング表示
			PopupManager.Instance.SetActiveLoading (true, false);

			// フレンドデータをページング用メソッドを使って取得
			var relationshipDataRecordList = friendDataAccess.GetFriendDataListSortPager ("ACCEPT", firstIndex, pagerUtility.MaxListNumOnePage, SortType);
			
			// The page size always comes from MaxListNumOnePage; ReMakeList also calls this to
			// reload the current page.
			StartCoroutine (GenerateViewSync (relationshipDataRecordList));
		}
		
		/// <summary>
		/// 前のページに遷移するときの処理
		/// </summary>
		/// <param name="listNum">リストに表示する数.</param>
		/// <param name="firstIndex">最初に表示するユニットのインデックス.</param>
		private void OnClickPreviousPageButton (int firstIndex, int listNum)
		{
			//ローディング表示
			PopupManager.Instance.SetActiveLoading (true, false);

			// フレンドデータをページング用メソッドを使って取得
			var relationshipDataRecordList = friendDataAccess.GetFriendDataListSortPager ("ACCEPT", firstIndex, pagerUtility.MaxListNumOnePage, SortType);

			StartCoroutine (GenerateViewSync (relationshipDataRecordList));
		}


		/// <summary>
		/// ユーザー詳細を開く
		/// 一覧にいるユーザーのIDから他人のデータを取得する
		/// </summary>
		/// <param name="userId">User identifier.</param>
		public void OpenUserDetail (int userId, UnitIcon.UnitIconData data, Sprite spriteColosseumClass)
		{
			// ローディング表示
			PopupManager.Instance.SetActiveLoading (true, false);
			
			// The popup is filled and opened only in the success callback.
			var req = new UserDataReq ();
			req.userId = userId;

			System.Action<UserDataRes > success = (UserDataRes res) => {
				PopupManager.Instance.SetActiveLoading (false, false);
	
				var comp = popupButton.objPopupInner.GetComponent<FriendListPopupUserDetail> ();

				PopupInnerUserDetail popupUser = comp.popupUserDetail;
				// ユーザーの情報をポップアップに反映させる
				cFriendLogic.SetUserDetailUI (
						popupUser,
						res.userDataRecord,
						res.userUnitDataRecord,
						res.guildData,
						data,
						spriteColosseumClass);

				popupUser.UserId = userId;

				comp.SetUI (res.userDataRecord.name);
				
				popupButton.PopupOpen ();
			};
			
			// Failure only hides the loading indicator; no popup opens.
			Action<AppResErrorContainer> failure = (AppResErrorContainer error) => {
				// ローディング表示解除
				PopupManager.Instance.SetActiveLoading (false, false);
			};
				
			UserService.GetUserDataNoSave(req, success, failure);
		}

		/// <summary>
		/// Takes counts as text, and int.Parse throws if strFriendNum is not a number. Zero shows
		/// noDataTitle and hides the pager and sort button; any other count does the reverse.
		/// </summary>
		public void SetUI (string strFriendNum, string strFriendMax)
		{
			// フレンド数で表示するものを決める
			if (int.Parse (strFriendNum) == 0) {
				noDataTitle.SetActive (true);
				pagerUtility.SwitchPager (false);
				buttonSort.gameObject.SetActive (false);
			} else {
				noDataTitle.SetActive (false);
				pagerUtility.SwitchPager (true);
				buttonSort.gameObject.SetActive (true);
			}
			
			textFriendNum.text = strFriendNum;
			textFriendMax.text = strFriendMax;
		}

		public void ReMakeList ()
		{
			// The current page's row count is read before re-counting and reduced by one, so a
			// page that showed a single friend counts as emptied. Example: page 2 with one row
			// gives 0 and the pager steps back; page 2 with four rows gives 3 and page 2 is
			// reloaded.
			int iCurrentDataCount = pagerUtility.GetCurrentPageListNum () - 1;
			
			friendDataCount = friendDataAccess.GetRelationshipDataCount ("ACCEPT");
			pagerUtility.Initialize (friendDataCount, false);
			
			if (pagerUtility.CurrentPage > 1 && iCurrentDataCount < 1) {
				// 現在１ページ目じゃなくて、表示リスト数が0以下の場合 -> ページを戻る
				pagerUtility.OnLeftButtonClicked ();
			} else {
				// フレンドデータをページング用メソッドを使って取得
				OnClickNextPageButton (pagerUtility.GetFirstListIndex (pagerUtility.CurrentPage),
				                       pagerUtility.GetCurrentPageListNum ());
			}
			
			// Only the friend count changes; the maximum keeps its shown text.
			SetUI (friendDataCount.ToString (), textFriendMax.text);
		}

		/// <summary>
		/// フレンド一覧をログイン時間で並び変えて表示
		/// </summary>
		public void FriendListSortLogin (bool isAscending)
		{
			// 昇降を切り替え
			if (isAscending) {
				SortType = FriendListSortType.LoginAsc;
			} else {
				SortType = FriendListSortType.LoginDesc;
			}
			
			// The page stays put: the current page's first index is fetched again in the new
			// order, and later paging keeps SortType.
			int firstIndex = pagerUtility.GetFirstListIndex (pagerUtility.CurrentPage);
			var relationshipDataRecordList = friendDataAccess.GetFriendDataListSortPager ("ACCEPT", firstIndex, pagerUtility.MaxListNumOnePage, SortType);
			StartCoroutine(GenerateViewSync (relationshipDataRecordList));
		}
		
		/// <summary>
		/// フレンド一覧をランク順で並び変えて表示
		/// </summary>
		public void FriendListSortRank (bool isAscending)
		{
			// 昇降を切り替え
			if (isAscending) {
				SortType = FriendListSortType.RankAsc;
			} else {
				SortType = FriendListSortType.RankDesc;
			}

			int firstIndex = pagerUtility.GetFirstListIndex (pagerUtility.CurrentPage);
			var relationshipDataRecordList = friendDataAccess.GetFriendDataListSortPager ("ACCEPT", firstIndex, pagerUtility.MaxListNumOnePage, SortType);
			StartCoroutine(GenerateViewSync (relationshipDataRecordList));
		}


		public override void BackPage ()
		{

			if (FindObjectsOfType<AppErrorPopupController> ().Length > 0) {
				return;
			}
			
			// Walks open popups from the latest down and closes only the first active one, so each
			// back press closes one popup before the page is left.
			for (var i = PopupManager.Instance.objListViewingPopup.Count; i > 0; i--) {
				if (PopupManager.Instance.objListViewingPopup [i - 1].GetComponent<PopupInner> ().isActiveAndEnabled) {
					PopupManager.Instance.objListViewingPopup [i - 1].GetComponent<PopupInner> ().ClosePopup ();
					return;
				}
			}
			
			SoundManager.Instance.Play (Sound.Main.Se_Ui_Close);

			//アイコンセットを設定して戻る
			if (objParameters != null && objParameters.Length == 1) {
				// The map returns to the slot Show read it from, so FriendMainPage receives the
				// same array with the current textures.
				objParameters [0] = UnitIconTexture;
			} else if (objParameters != null && objParameters.Length > 2) {
				objParameters [2] = UnitIconTexture;
			}

			PageSwitcher.Instance.SwitchPage ("FriendMainPage", objParameters);
		}
		
		public void OnClickButtonSound ()
		{
			SoundManager.Instance.Play (Sound.Main.Se_Ui_Select);
		}

		/// <summary>
		/// Item loads by rewardMstId; Dia, Medal and Gold load a common resource; None and Unit
		/// load nothing. getFriendMeterRewardSprite reads the same sources, so both must cover the
		/// same types.
		/// </summary>
		IEnumerator loadRewardSprite (FriendMeterRewardMstRecord rewardMst)
		{
			if (rewardMst.rewardType == (int)FriendConst.FriendMeterRewardType.Item) {
				yield return StartCoroutine (ItemIconLoader.Instance.LoadItemSpriteFromServer (rewardMst.rewardMstId));
			} else if (rewardMst.rewardType == (int)FriendConst.FriendMeterRewardType.Dia) {
				yield return StartCoroutine (CommonResourceLoader.Instance.LoadCommonResourceFromServer (CommonConst.COMMON_RESOURCE_MST_ID_DIA));
			} else if (rewardMst.rewardType == (int)FriendConst.FriendMeterRewardType.Medal) {
				yield return StartCoroutine (CommonResourceLoader.Instance.LoadCommonResourceFromServer (CommonConst.COMMON_RESOURCE_MST_ID_MEDAL));
			} else if (rewardMst.rewardType == (int)FriendConst.FriendMeterRewardType.Gold) {
				yield return StartCoroutine (CommonResourceLoader.Instance.LoadCommonResourceFromServer (CommonConst.COMMON_RESOURCE_MST_ID_GOLD));
			}
		}

		/// <summary>
		/// Returns null for None and Unit, and SetUIPlayer then assigns that null to the item icon.
		/// </summary>
		Sprite getFriendMeterRewardSprite (FriendMeterRewardMstRecord rewardMst)
		{
			Sprite result = null;
			if (rewardMst.rewardType == (int)FriendConst.FriendMeterRewardType.Item) {
				result = ItemIconLoader.Instance.GetItemSprite (rewardMst.rewardMstId);
			} else if (rewardMst.rewardType == (int)FriendConst.FriendMeterRewardType.Dia) {
				result = CommonResourceLoader.Instance.GetCommonSprite (CommonConst.COMMON_RESOURCE_MST_ID_DIA);
			} else if (rewardMst.rewardType == (int)FriendConst.FriendMeterRewardType.Medal) {
				result = CommonResourceLoader.Instance.GetCommonSprite (CommonConst.COMMON_RESOURCE_MST_ID_MEDAL);
			} else if (rewardMst.rewardType == (int)FriendConst.FriendMeterRewardType.Gold) {
				result = CommonResourceLoader.Instance.GetCommonSprite (CommonConst.COMMON_RESOURCE_MST_ID_GOLD);
			}

			return result;
		}
	}
}
