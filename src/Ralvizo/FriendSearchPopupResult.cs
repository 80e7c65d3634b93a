/*
 * Runs the user-name search popup and its paged result list. MakeList resets the view, opens the
 * popup and sends the search. The reply is filtered to users with no existing relationship, the
 * pager is reset to page 1 and GenerateSearchResultViewSync draws the first page. Each page loads
 * its icon textures, then reuses pooled rows in friendSearchList and creates more only when a page
 * needs them. Sending a friend request removes that user from the filtered list and redraws the
 * current page, stepping back a page when needed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Ralvizo;
using UnityEngine;
using UnityEngine.UI;

namespace Ralvizo {
public partial class FriendSearchPopupResult : MonoBehaviour {
	public Text	textFriendNum;
	public Text	textFriendMax;
	public GameObject	objListPrefab;
	public GameObject	objGrid;
	public PopupButton	popupButton;
	public int				iNum;
	public Sprite			spriteUnit;
	public InputField	SearchUserName;
	public GameObject noDataTitle;
	public GameObject SearchLoading;

	/// <summary>
	/// Holds only the icons of the page drawn last. FriendSearchController reads and writes it so
	/// that it travels in the page parameters.
	/// </summary>
	public IDictionary<string, Texture2D> UnitIconTexture;
	public FriendSearchPopupUserDetail friendSearchPopupUserDetail;
	public PagerUtility pagerUtility;

	/// <summary>
	/// 検索結果リスト
	/// </summary>
	public List<FriendSearchPopupResultListPrefab> friendSearchList = new List<FriendSearchPopupResultListPrefab>();
	private int friendDataCount;

	/// <summary>
	/// A deferred query over the last reply until FriendRequestReMakeList turns it into a list. It
	/// is null before the first successful search, and paging reads it.
	/// </summary>
	private IEnumerable<SearchUserDataRecord> searchUserDataRecordList;
    private UserDataAccess userDataAccess = new UserDataAccess();
    private UnitMstAccess unitMstAccess = new UnitMstAccess();
	private FriendLogic _cFriendLogic;
	private FriendLogic cFriendLogic
	{
		get
		{
			return this._cFriendLogic ?? (this._cFriendLogic = new FriendLogic());
		}
	}

    private FriendDataAccess _cFriendDataAccess;
    /// <summary>
    /// フレンドデータアクセス
    /// </summary>
    private FriendDataAccess friendDataAccess
    {
        get
        {
            return this._cFriendDataAccess ?? (this._cFriendDataAccess = new FriendDataAccess());
        }
    }

	// gen
	public void OnClickSearch () {
		// Drops the previous result so that a new search starts from nothing.
		if (searchUserDataRecordList != null) {
			searchUserDataRecordList = null;
		}
		StartCoroutine (MakeList ());
	}

	public IEnumerator MakeList () {
		noDataTitle.SetActive (false);
		SearchLoading.SetActive (true);
		var userData = userDataAccess.GetUserData ();
		friendDataCount = friendDataAccess.GetRelationshipDataCount("ACCEPT");
		SetUI (friendDataCount.ToString (), userData.maxFriend.ToString ());
        RalvizoSingletonMonoBehaviour<PopupManager>.Instance.MakePopup(
            "検索結果",
            this.gameObject,
            PopupManager.EnumTitle.On,
            null);
		// Hides every pooled row while the request is in flight.
		setSearchPopupResultListNotActive ();

		var request = new SearchUserDataSelectReq ();
		request.searchUserName = SearchUserName.text;

		Action<SearchUserDataSelectRes> onSuccess = (res) => {
			List<SearchUserDataRecord> resList = new List<SearchUserDataRecord>();
			resList.AddRange(res.searchUserDataList);
			// An empty reply shows the no-data title and hides the pager instead of drawing rows.
			if(res.searchUserDataList.Length == 0){
				noDataTitle.SetActive (true);
				pagerUtility.SetCurrentPage (1);
				pagerUtility.Initialize (0, true);
				pagerUtility.SwitchPager (false);
				SearchLoading.SetActive (false);

			}else{
				// 申請中、申請ありはここでフィルター
				searchUserDataRecordList = resList.Where (model => model.relationship == "NO_STATUS");

                // Resets to page 1 and sizes the pager by the filtered count, not by the raw
                // reply.
                pagerUtility.SetCurrentPage(1);
                pagerUtility.Initialize(searchUserDataRecordList.Count(), true);
                // Removing each handler before adding it keeps exactly one subscription of each
                // across repeated searches.
                pagerUtility.OnLeftButtonClickedEvent -= OnClickPreviousPageButton;
                pagerUtility.OnRightButtonClickedEvent -= OnClickNextPageButton;
                pagerUtility.OnLeftButtonClickedEvent += OnClickPreviousPageButton;
                pagerUtility.OnRightButtonClickedEvent += OnClickNextPageButton;
                pagerUtility.SwitchPager(true);

                // The first page starts at item index 0.
                StartCoroutine(GenerateSearchResultViewSync(GetSearchUserDataListPager(0, pagerUtility.MaxListNumOnePage)));
			};
		};
		// On a failed request the no-data title shows and the pager is hidden.
		Action<AppResErrorContainer> onError = (error) =>
		{
			noDataTitle.SetActive (true);
			pagerUtility.SetCurrentPage (1);
			pagerUtility.SwitchPager (false);
			SearchLoading.SetActive (false);
		};

		FriendService.SearchUserData(request, onSuccess, onError);
		// The reply arrives through the callbacks, so this coroutine only yields once and ends.
		yield return null;
	}

	/// <summary>
	/// Loads the unit icons of the page (setUserUI reads them), then reuses the kept rows in order,
	/// creates rows for the rest and hides the surplus.
	/// </summary>
	private IEnumerator GenerateSearchResultViewSync(IEnumerable<SearchUserDataRecord> searchUserDataList) {
		// Materialised so the page query runs once, for both the path list and the row loop.
		var records = searchUserDataList.ToList();
		// Distinct paths load each shared image once, so several users with the same unit share
		// one texture.
		var imageFilePaths = records
			.Select(model => RalvizoSingletonMonoBehaviour<ViewElementEintity>.Instance.strUnitIconImagePath + this.unitMstAccess.GetDataByUnitMstId(model.unitMstId).image + ".png")
			.Distinct().ToList();
		using (var loader = new Lorroren.ResourceManager.TextureLoader(imageFilePaths)) {
			yield return StartCoroutine(loader);
			// Replaces the dictionary, so from here on it holds only this page's icons.
			this.UnitIconTexture = loader.DetachContents();
		}

		// Pooled rows are reused by position. For example, 3 pooled rows and 5 records update rows
		// 0 to 2 and create rows 3 and 4.
		for (var i = 0; i < records.Count; i++) {
			if (i < friendSearchList.Count) {
				update(friendSearchList[i], records[i], i);
			} else {
				create(records[i], i);
			}
		}
		// Rows beyond this page's count are hidden, not destroyed, so they can be reused later.
		for (var i = records.Count; i < friendSearchList.Count; i++) {
			friendSearchList[i].gameObject.SetActive(false);
		}

		SearchLoading.SetActive(false);
	}

	// 生成
	private void create(SearchUserDataRecord model, int iNum) {
		GameObject listObj = GameObject.Instantiate(objListPrefab);
		// The row is named after the user id, and update renames reused rows the same way.
		listObj.name = model.userId.ToString();
		Transform listTrans = listObj.transform;
		// Passing false keeps the prefab's local layout instead of preserving its world position
		// under the grid.
		listTrans.SetParent(objGrid.transform, false);
		FriendSearchPopupResultListPrefab prefab = listObj.GetComponent<FriendSearchPopupResultListPrefab>();
		prefab.friendSearchPopupResult = this;
		// The icon must exist before setUserUI fills it.
		prefab.MakeIcon ();
		prefab.StartAnim (iNum);
		setUserUI (prefab, model, iNum);
		friendSearchList.Add (prefab);
	}

	// 更新
	private void update(FriendSearchPopupResultListPrefab listPrefab, SearchUserDataRecord model, int iNum) {
		listPrefab.gameObject.name = model.userId.ToString();
		// Reactivates a row that an earlier page or search hid.
		listPrefab.gameObject.SetActive (true);

        // アニメーション実行
        listPrefab.StartAnim (iNum);
		setUserUI(listPrefab, model, iNum);
	}

	private void setUserUI(FriendSearchPopupResultListPrefab listPrefab, SearchUserDataRecord model, int iNum) {
		// The last login is shown as a time-difference string from TextUtilty.
		listPrefab.SetUIUser (model.name, model.rank.ToString (),  model.comment, TextUtilty.TimeDiffToString(model.lastLoginTime), RalvizoSingletonMonoBehaviour<ColosseumIconLoader>.Instance.GetColosseumClassSprite(model.colosseumClassMstId), model);

        var unitMstRecord = this.unitMstAccess.GetDataByUnitMstId(model.unitMstId);
        // The key is built the same way as the paths in GenerateSearchResultViewSync, so the
        // texture must have been loaded for this page.
        var texture = this.UnitIconTexture[RalvizoSingletonMonoBehaviour<ViewElementEintity>.Instance.strUnitIconImagePath + unitMstRecord.image + ".png"];
        var data = new UnitIcon.UnitIconData();
        data.iLv = model.unitLevel;
        data.iStar = unitMstRecord.rarity;
        data.iStarMax = unitMstRecord.maxRarity;
        data.iElement = unitMstRecord.element;
        data.spriteUnit = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), Vector2.zero);
		listPrefab.SetUIUnit(data);

		// Search results never show the New badge.
		listPrefab.SetNewIcon (false);
	}

	/// <summary>
	/// listNum is ignored; the page size always comes from the pager.
	/// </summary>
	private void OnClickNextPageButton(int firstIndex, int listNum)
	{
		SearchLoading.SetActive(true);
		StartCoroutine(GenerateSearchResultViewSync(this.GetSearchUserDataListPager(firstIndex, this.pagerUtility.MaxListNumOnePage)));
	}

	private void OnClickPreviousPageButton(int firstIndex, int listNum)
	{
		SearchLoading.SetActive(true);
		StartCoroutine(GenerateSearchResultViewSync(this.GetSearchUserDataListPager(firstIndex, this.pagerUtility.MaxListNumOnePage)));
	}

	/// <summary>
	/// 検索ユーザーデータを取得します。
	/// </summary>
	/// <param name="startPageIndex"></param>
	/// <param name="perPageNum"></param>
	/// <returns></returns>
	public IEnumerable<SearchUserDataRecord> GetSearchUserDataListPager(int startPageIndex, int perPageNum)
	{
		// Sorted by newest login first. startPageIndex is an item offset: 10 with 10 per page
		// gives items 11 to 20.
		return this.searchUserDataRecordList.OrderByDescending(o=>o.lastLoginTime).Skip(startPageIndex).Take(perPageNum);
	}

	/// <summary>
	/// フレンド申請後のリスト再生成
	/// </summary>
	/// <param name="userId"></param>
	public void FriendRequestReMakeList(int userId) {
		// 対象データのindex探す
		var indexNum = 0;
		// Keeps the index of the last record with this user id.
		for (var i = 0; i < this.searchUserDataRecordList.Count(); i++) {
			if (this.searchUserDataRecordList.ElementAt (i).userId == userId) {
				indexNum = i;
			}
		}
		
		// Copies the records to a list so the removal sticks; otherwise the filtered query would
		// run again over the original reply.
		var tempSearchUserDataRecordList = this.searchUserDataRecordList.ToList();
		tempSearchUserDataRecordList.RemoveAt (indexNum);
		this.searchUserDataRecordList = tempSearchUserDataRecordList;

		this.pagerUtility.Initialize (this.searchUserDataRecordList.Count (), false);
		// One less than the current page's row count after Initialize. On a page after the first,
		// a value below 1 makes the pager step back; otherwise the current page is redrawn from
		// its first index.
		var currentPageListCount = this.pagerUtility.GetCurrentPageListNum () - 1;

		if (this.pagerUtility.CurrentPage > 1 && currentPageListCount < 1){
			this.pagerUtility.OnLeftButtonClicked();
		} else {
			this.OnClickNextPageButton( this.pagerUtility.GetFirstListIndex( this.pagerUtility.CurrentPage ), this.pagerUtility.GetCurrentPageListNum());
		}
	}

	// 他人ユーザー詳細へ飛ぶ
	public void OpenUserDetail(int userId, UnitIcon.UnitIconData data, Sprite spriteColosseumClass){
		RalvizoSingletonMonoBehaviour<PopupManager>.Instance.SetActiveLoading(true);
		SearchLoading.SetActive(true);
		var req = new UserDataReq();
		req.userId = userId;
		UserService.GetUserDataNoSave(req,(res) => {
			RalvizoSingletonMonoBehaviour<PopupManager>.Instance.SetActiveLoading(false);
			SearchLoading.SetActive(false);
			// The detail popup receives the fetched user and guild data, plus the icon data and
			// class sprite the row already had.
			var popupUserDetail = popupButton.objPopupInner.GetComponent<FriendSearchPopupUserDetail>().popupUserDetail;
			cFriendLogic.SetUserDetailUI(popupUserDetail, res.userDataRecord, res.userUnitDataRecord, res.guildData, data, spriteColosseumClass);
			popupUserDetail.UserId = userId;
			popupButton.PopupOpen();
		}, (error) => {
			RalvizoSingletonMonoBehaviour<PopupManager>.Instance.SetActiveLoading(false);
			SearchLoading.SetActive(false);
		});
	}

	public void OnClickSetRelationshipRequestButton(int userId, PopupButton popupButton) {
		RalvizoSingletonMonoBehaviour<PopupManager>.Instance.SetActiveLoading(true);
		SearchLoading.SetActive(true);

		// Retargets the passed button's inner popup to a scene object found by that name.
		popupButton.objPopupInner = GameObject.Find ("FriendPetitionConfirmation");

        Action<RelationshipUpdateRes> onSuccess = (relationshipUpdateRes) =>
        {
            // Only a positive result removes the user from the list; the loaders are hidden either
            // way.
            if (relationshipUpdateRes.result)
            {
                //検索結果リストを再作成する。申請したユーザは除外する
                this.FriendRequestReMakeList(userId);
            }
            RalvizoSingletonMonoBehaviour<PopupManager>.Instance.SetActiveLoading(false);
            SearchLoading.SetActive(false);
        };
        Action<AppResErrorContainer> onError = (error) =>
        {
            RalvizoSingletonMonoBehaviour<PopupManager>.Instance.SetActiveLoading(false);
            SearchLoading.SetActive(false);
        };

        //フレンド申請リクエスト
        FriendService.SetRelationshipDataRequest(userId, popupButton, onSuccess, onError);

	}
	
	/// <summary>
	/// サーチ用結果リストを非表示
	/// </summary>
	private void setSearchPopupResultListNotActive() {
	    foreach(FriendSearchPopupResultListPrefab friendSearchResult in friendSearchList ) {
			friendSearchResult.gameObject.SetActive(false);
		}
	}

	public void SetUI(string strFriendNum, string strFriendMax) {
		textFriendNum.text  =	strFriendNum;
		textFriendMax.text  =	strFriendMax;
	}
	
	//　ポップアップOpneはほかのページから
	public void PopupOpenRequest(){
		popupButton.PopupOpen();
	}

	/// <summary>
	/// Forwards to the popup button's error popup, for callers on other pages.
	/// </summary>
	public void PopupOpenErrorRequest(string strComment, string strTitle, PopupError.EnumButtonPatern enumPatern,PopupError.OnClickOK onOk, PopupError.OnClickNO onNo){
		popupButton.ErrorPopupOpen(strComment, strTitle, enumPatern, onOk, onNo);
	}
}
}
