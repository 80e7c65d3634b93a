/*
 * Runs a mission screen with three tabs (daily, weekly, special) and a toggle between missions
 * still open and missions whose reward was already received. Show fetches every mission once.
 * CreateAllMissionList then loads the gold, medal and coin sprites.
 * LoadItemIconListAndCreateMissionList loads the item icons, splits the records into three
 * dictionaries and builds rows for the last opened tab. After that, tab and toggle clicks reuse
 * those dictionaries: they create rows the first time and otherwise refill the existing rows, with
 * or without pagerUtility paging. Clicking a row opens a detail popup, and its reward and clear
 * callbacks write status changes back into the dictionaries and the rows.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography ;
using System ;
using System.IO ;
using Lorroren.Common;
using Lorroren.ResourceManager;
using ValbeTec ;

namespace Ralvizo
{
	public partial class MissionController : PageRoot
	{
		#region メンバー関数

		/// <summary>
		/// Values for a record's objectType1 to objectType5. Only OBJECT_TYPE_ITEM is tested here,
		/// to decide which reward slots need an item icon texture loaded.
		/// </summary>
		public const int OBJECT_TYPE_GOLD	= 1;
		public const int OBJECT_TYPE_MEDAL	= 2;
		public const int OBJECT_TYPE_COIN	= 3;
		public const int OBJECT_TYPE_ITEM	= 4;

		/// <summary>
		/// Receives the counts, badges and list-or-no-data state. The controller itself only fills
		/// rows and the pager.
		/// </summary>
		public	MissionView				missionView;
		public	GameObject				PupupInner;
		public	GameObject				DetailPopup;
		/// <summary>
		/// Receives the row, key and callbacks in OpenPopup. Its events report reward receipt and
		/// mission clear back to this class.
		/// </summary>
		public	DetailPopupController	detailPopupCon;
		public	PopupInner				detailPopupInner;
		/// <summary>
		/// One pagerUtility is shared by all three tabs and is repointed with
		/// SetScrollViewAndContent. Its left and right events are routed by currentPageName.
		/// </summary>
		public	GameObject				Pager;
		public	PagerUtility			pagerUtility;

		/// <summary>
		/// Chosen per tab. When true, rows are built and refilled one page at a time; when false,
		/// every record gets a row.
		/// </summary>
		public	bool					useDailyPager;
		public	bool					useWeeklyPager;
		public	bool					useSpecialPager;

		public	ScrollRect				DailyScrollRect;
		public	ScrollRect				WeeklyScrollRect;
		public	ScrollRect				SpecialScrollRect;

		public	RectTransform			DailyRectTransform;
		public	RectTransform			WeeklyRectTransform;
		public	RectTransform			SpecialRectTransform;

		/// <summary>
		/// Parent objects for the row instances. Their childCount tells the page builders whether a
		/// tab has already been built (0 means build, above 0 means refill).
		/// </summary>
		public	GameObject				DailyContent;
		public	GameObject				WeeklyContent;
		public	GameObject				SpecialContent;

		public	Button					DailyButton;
		public	Button					WeeklyButton;
		public	Button					SpecialButton;
		public	Button					ReceiveToggleButton;

		/// <summary>
		/// Instantiated once per row. It must carry both MissionListView and MissionListController,
		/// because both are fetched with GetComponent.
		/// </summary>
		public	GameObject				MissionListPrefab;

		[HideInInspector]
		public	IDictionary<string, Texture2D>	ItemIconTextureList;

		/// <summary>
		/// These sprites are static, so they are shared by every instance. CreateAllMissionList
		/// sets them before any row is built.
		/// </summary>
		public	static	Sprite			goldIconSprite;
		public	static	Sprite			medalIconSprite;
		public	static	Sprite			coinIconSprite;

		/// <summary>
		/// False shows missions not yet rewarded, and true shows rewarded ones. CreateList, both
		/// refresh methods and GetThisPageTotalList all filter by it. The toggle button flips it.
		/// </summary>
		private	bool					isReceviedPage;

		/// <summary>
		/// Each delegate is stored so that WhenMissionClearedEventDelete can unsubscribe the same
		/// handlers that OpenPopup subscribed.
		/// </summary>
		public	DetailPopupController.WhenReceiveMissionRewardSuccessedDelegate	WhenReceiveMissionRewardSuccessedEventCash;
		public	DetailPopupController.WhenMissionClearedDelegate				WhenMissionClearedCash;

		/// <summary>
		/// 表示ページ
		/// </summary>
		[HideInInspector]
		public	ePageName		currentPageName 		= ePageName.specialPage;

		/// <summary>
		/// DailyMissionListを保存しておくDic
		/// </summary>
		private Dictionary<int, MissionMstRecord>	DailyMissionRecordDic = new Dictionary<int, MissionMstRecord>() ;

		/// <summary>
		/// WeeklyMissionListを保存しておくDic
		/// </summary>
		private Dictionary<int, MissionMstRecord>	WeeklyMissionRecordDic = new Dictionary<int, MissionMstRecord>() ;

		/// <summary>
		/// SpecialMissionListを保存しておくDic
		/// </summary>
		private Dictionary<int, MissionMstRecord>	SpecialMissionRecordDic = new Dictionary<int, MissionMstRecord>() ;


		/// <summary>
		/// Sets up the page, then starts the async load. The tab and toggle buttons stay disabled
		/// and the loading icon stays up until CreateAllMissionList finishes.
		/// </summary>
		public override void Show(object[] parameters = null)
		{
			base.Show();

			//ボタンいったんオフ
			SwitchButtonOnOff(false);

			// Hidden again at the end of CreateAllMissionList. On a failed fetch only a log line
			// is written, so neither the loading icon nor the buttons change back.
			SingletonGameObjectComponent<LoadingWindow>.Instance.Show(LoadingWindow.LoadEffectType.LoadingIcon);

			RalvizoSingletonMonoBehaviour<PopupManager>.Instance.SetObjInner(PupupInner);

			//BGM再生
			SingletonMonoBehaviour<SoundManager>.Instance.Play(Sound.Main.Bgm_Main);

			//MissionDBキャッシュ消しておく
			string LocalDBPath = SingletonMonoBehaviour<LocalDBManager>.Instance.localCachePath(typeof(MissionMstRecord));
			// Removes the cached mission master file, if one exists, before the fresh server
			// request.
			if(File.Exists(LocalDBPath)){
				File.Delete(LocalDBPath);
			}

			// Falls back to the special tab (3) when no tab has ever been saved. The stored value
			// must match an ePageName, or no list is built.
			int lastOpenningPage = PlayerPrefs.GetInt("MissionOpenningPage", (int)ePageName.specialPage);
			currentPageName = (ePageName)lastOpenningPage;

			// ミッションマスタ取得
			GetAllMissionPage(lastOpenningPage);

			// Called right after the request is sent, without waiting for the mission data.
			RalvizoSingletonMonoBehaviour<TutorialLeadView>.Instance.PlayTutorialLead();
		}

		/// <summary>
		/// ミッションマスタ取得
		/// </summary>
		/// <param name="lastOpenningPage">Last openning page.</param>
		private void GetAllMissionPage(int lastOpenningPage)
		{
			// The success path starts a coroutine because sprite and icon loading yield across
			// frames.
			Action<GetAllMissionRes> successed = (res) => {
				StartCoroutine(CreateAllMissionList(res.missionMstRecordList, lastOpenningPage));
			};
			Action<AppResErrorContainer> failed = (error) => {
				Debug.Log("Mission取得失敗！") ;
			};
			MissionService.GetAllMission(successed, failed);
		}

		/// <summary>
		/// DailyMissionPage作成
		/// </summary>
		private void CreateDailyMissionPage()
		{
			//MissionレコードがまだNUllの場合サーバに問い合わせする
			if(DailyMissionRecordDic == null || DailyMissionRecordDic.Count <= 0){
				// Reached only when this tab's dictionary is empty, for example when the
				// all-missions response held no daily record. The per-category response then
				// builds the list in CreateDailyMissionList.
				Action<GetDailyMissionRes> successed = (res) => {
					CreateDailyMissionList(res.missionMstRecordList);
				};
				Action<AppResErrorContainer> failed = (error) => {
					Debug.Log("DailyMission取得失敗！") ;
				};
				MissionService.GetDailyMission(successed, failed);
			}else{
				//PageNationをつかった場合
				if(useDailyPager){
					// The page is reset to 1 before Initialize, so switching tabs always shows the
					// first page.
					pagerUtility.SetCurrentPage(1);

					pagerUtility.SetScrollViewAndContent(DailyScrollRect, DailyRectTransform);

					// The pager counts only records matching the toggle state, so the page count
					// follows the filtered list and not the whole dictionary.
					Dictionary<int, MissionMstRecord> thisPageTotalList =  GetThisPageTotalList(DailyMissionRecordDic);

					// Hides the pager when nothing matches. For example, with zero rewarded daily
					// missions on the received view, no pager is shown.
					if(thisPageTotalList.Count > 0){
						pagerUtility.SwitchPager(true);
					}else{
						pagerUtility.SwitchPager(false);
					}

					pagerUtility.Initialize(thisPageTotalList.Count, true);

					//リストをすでに一回作成されていたらリストをリフレッシュ
					if(DailyContent.transform.childCount > 0){
						// Existing rows are refilled from index 0 of the filtered list. No rows
						// are created here, so the count of existing children caps what a page can
						// show.
						RefreshMissionListOnUsePager(0, 0, DailyContent, thisPageTotalList);
					}else{
						//ボタンイベントに関数を追加
						pagerUtility.OnLeftButtonClickedEvent	+= OnPagerLeftButtonClicked ;
						pagerUtility.OnRightButtonClickedEvent 	+= OnPagerRightButtonClicked ;

						// First build for this tab. The page size from the pager limits how many
						// matching rows CreateList makes.
						CreateList(DailyContent, DailyMissionRecordDic, ItemIconTextureList, pagerUtility.GetCurrentPageListNum());
					}
				}else{
					// Without paging the pager is hidden, and every record gets a row. Rows for
					// the other toggle state get SetUI(false).
					pagerUtility.SwitchPager(false);

					if(DailyContent.transform.childCount > 0){
						//リストをすでに一回作成されていたらリストをリフレッシュ
						RefreshMissionListOnDoNotUsePager(isReceviedPage, DailyContent, DailyMissionRecordDic);
					}else{
						//リスト初めて作成る
						CreateList(DailyContent, DailyMissionRecordDic, ItemIconTextureList);
					}
				}
			}
		}

		/// <summary>
		/// WeeklyMissionPage作成
		/// </summary>
		private void CreateWeeklyMissionPage()
		{
			//MissionレコードがまだNUllの場合サーバに問い合わせする
			if(WeeklyMissionRecordDic == null  || WeeklyMissionRecordDic.Count <= 0){
				// Same flow as the daily tab: an empty dictionary triggers a server fetch, and
				// CreateWeeklyMissionList builds the list.
				Action<GetWeeklyMissionRes> successed = (res) => {
					CreateWeeklyMissionList(res.missionMstRecordList);
				};
				Action<AppResErrorContainer> failed = (error) => {
					Debug.Log("WeeklyMission取得失敗！") ;
				};
				MissionService.GetWeeklyMission(successed, failed);
			}else{
				// Same paging sequence as the daily tab, applied to the weekly scroll view and
				// content.
				if(useWeeklyPager){
					pagerUtility.SetCurrentPage(1);

					pagerUtility.SetScrollViewAndContent(WeeklyScrollRect, WeeklyRectTransform);

					Dictionary<int, MissionMstRecord> thisPageTotalList =  GetThisPageTotalList(WeeklyMissionRecordDic);

					if(thisPageTotalList.Count > 0){
						pagerUtility.SwitchPager(true);
					}else{
						pagerUtility.SwitchPager(false);
					}

					pagerUtility.Initialize(thisPageTotalList.Count, true);

					//リストをすでに一回作成されていたらリストをリフレッシュ
					if(WeeklyContent.transform.childCount > 0){
						// Refills the existing weekly rows from the start of the filtered list.
						RefreshMissionListOnUsePager(0, 0, WeeklyContent, thisPageTotalList);
					}else{
						//ボタンイベントに関数を追加
						pagerUtility.OnLeftButtonClickedEvent	+= OnPagerLeftButtonClicked ;
						pagerUtility.OnRightButtonClickedEvent 	+= OnPagerRightButtonClicked ;
						CreateList(WeeklyContent, WeeklyMissionRecordDic, ItemIconTextureList, pagerUtility.GetCurrentPageListNum());
					}
				}else{
					pagerUtility.SwitchPager(false);

					if(WeeklyContent.transform.childCount > 0){
						//リストをすでに一回作成されていたらリストをリフレッシュ
						RefreshMissionListOnDoNotUsePager(isReceviedPage, WeeklyContent, WeeklyMissionRecordDic);
					}else{
						//リスト初めて作成る
						CreateList(WeeklyContent, WeeklyMissionRecordDic, ItemIconTextureList);
					}
				}
			}
		}

		/// <summary>
		/// SpecialMissionPage作成
		/// </summary>
		private void CreateSpecialMissionPage()
		{
			//MissionレコードがまだNUllの場合サーバに問い合わせする
			if(SpecialMissionRecordDic == null || SpecialMissionRecordDic.Count <= 0){
				// Same flow as the daily tab: an empty dictionary triggers a server fetch, and
				// CreateSpecialMissionList builds the list.
				Action<GetSpecialMissionRes> successed = (res) => {
					CreateSpecialMissionList(res.missionMstRecordList);
				};
				Action<AppResErrorContainer> failed = (error) => {
					Debug.Log("SpecialMission取得失敗！") ;
				};
				MissionService.GetSpecialMission(successed, failed);
			}else{
				//PageNationをつかった場合
				if(useSpecialPager){
					// Same paging sequence as the daily tab, applied to the special scroll view
					// and content.
					pagerUtility.SetCurrentPage(1);

					pagerUtility.SetScrollViewAndContent(SpecialScrollRect, SpecialRectTransform);

					Dictionary<int, MissionMstRecord> thisPageTotalList =  GetThisPageTotalList(SpecialMissionRecordDic);

					if(thisPageTotalList.Count > 0){
						pagerUtility.SwitchPager(true);
					}else{
						pagerUtility.SwitchPager(false);
					}

					pagerUtility.Initialize(thisPageTotalList.Count, true);

					//リストをすでに一回作成されていたらリストをリフレッシュ
					if(SpecialContent.transform.childCount > 0){
						// Refills the existing special rows from the start of the filtered list.
						RefreshMissionListOnUsePager(0, 0, SpecialContent, thisPageTotalList);
					}else{
						//ボタンイベントに関数を追加
						pagerUtility.OnLeftButtonClickedEvent	+= OnPagerLeftButtonClicked ;
						pagerUtility.OnRightButtonClickedEvent 	+= OnPagerRightButtonClicked ;
						CreateList(SpecialContent, SpecialMissionRecordDic, ItemIconTextureList, pagerUtility.GetCurrentPageListNum());
					}
				}else{
					pagerUtility.SwitchPager(false);

					if(SpecialContent.transform.childCount > 0){
						//リストをすでに一回作成されていたらリストをリフレッシュ
						RefreshMissionListOnDoNotUsePager(isReceviedPage, SpecialContent, SpecialMissionRecordDic);
					}else{
						// First build of the special list without paging.
						CreateList(SpecialContent, SpecialMissionRecordDic, ItemIconTextureList);
					}
				}
			}
		}

		/// <summary>
		/// リスト作成
		/// </summary>
		/// <param name="content">Content.</param>
		/// <param name="missionMstRecordList">Mission mst record list.</param>
		private void CreateList(GameObject content, Dictionary<int, MissionMstRecord> missionMstRecordList, IDictionary<string, Texture2D> ItemIconTextureList, int currentPageListNum = 0)
		{
			// カウント
			int uiCnt = 0;

			// リストの作成
			int anim = 0;
			// Sorts by category, then status descending, then clearedMissionStartTime ascending,
			// then sortOrder descending. With status values 3, 2 and 1, rewarded missions come
			// first, then cleared ones, then uncleared ones. RefreshMissionListOnDoNotUsePager
			// repeats this order so refilled rows line up.
			foreach (KeyValuePair<int, MissionMstRecord> kvp in missionMstRecordList.OrderBy(elem => elem.Value.category).ThenByDescending(elem => elem.Value.missionStatus).ThenBy(elem => elem.Value.clearedMissionStartTime).ThenByDescending(elem => elem.Value.sortOrder) )
			{
				// リストの作成
				GameObject listObject = Instantiate(MissionListPrefab);

				// リストの親を指定
				listObject.transform.SetParent(content.transform, false);
				// The running index is handed to the row view for its animation. It counts every
				// row created, matching or not.
				listObject.GetComponent<MissionListView>().SetAnim(anim);

				// MissionListControllerにマスターレコードをセットする
				MissionListController missionListController = listObject.GetComponent<MissionListController>();
				missionListController.missionMstRecord = kvp.Value;
				// listKey is the record's key in the tab dictionary. Later callbacks use it to
				// find and update the same record.
				missionListController.listKey = kvp.Key;

				missionListController.OnMissionListClickedEvent += OnMissionListClicked;

				bool reciveFlg = false;
				// A row matches when its rewarded status equals the toggle state. For example, on
				// the open view a status 2 record gives true and a status 3 record gives false.
				if((isReceviedPage && (kvp.Value.missionStatus == (int)eMissionStatus.isRewardReceived))
					|| (!isReceviedPage && (kvp.Value.missionStatus != (int)eMissionStatus.isRewardReceived))) {
					reciveFlg = true;
				}

				missionListController.SetUI(reciveFlg, ItemIconTextureList);

				// With a page size, only matching rows count toward the limit. For a page size of
				// 10, creation stops after the 10th matching row, but non-matching rows placed
				// before it are still instantiated.
				if(currentPageListNum > 0){
					if(reciveFlg) {
						uiCnt++;
					}

					if(uiCnt >= currentPageListNum) {
						break;
					}
				}

				anim++;

			}
		}

		//MissionList作成
		private IEnumerator CreateAllMissionList(MissionMstRecord[] missionMstRecordList, int lastOpenningPage)
		{
			//ゴールドアイコン
			CommonResourceMstAccess commonResourceMstAccess = new CommonResourceMstAccess();
			// Each of the three icons is handled the same way. A sprite already held by
			// CommonResourceLoader is used directly; otherwise the coroutine waits for the server
			// load and reads the sprite again.
			CommonResourceMstRecord goldRecord = commonResourceMstAccess.GetDataByResourceMstId(CommonConst.COMMON_RESOURCE_MST_ID_GOLD);
			Sprite goldSprite = RalvizoSingletonMonoBehaviour<CommonResourceLoader>.Instance.GetCommonSprite(goldRecord.resourceFileName);
			if (goldSprite == null) {
				yield return StartCoroutine(RalvizoSingletonMonoBehaviour<CommonResourceLoader>.Instance.LoadCommonResourceFromServer(goldRecord.resourceFileName));
				goldSprite = RalvizoSingletonMonoBehaviour<CommonResourceLoader>.Instance.GetCommonSprite(goldRecord.resourceFileName);
			}
			// Stored in the static field that row and popup code can read.
			goldIconSprite = goldSprite;

			//メダルアイコン
			CommonResourceMstRecord medalRecord = commonResourceMstAccess.GetDataByResourceMstId(CommonConst.COMMON_RESOURCE_MST_ID_MEDAL);
			Sprite medalSprite = RalvizoSingletonMonoBehaviour<CommonResourceLoader>.Instance.GetCommonSprite(medalRecord.resourceFileName);
			if (medalSprite == null) {
				yield return StartCoroutine(RalvizoSingletonMonoBehaviour<CommonResourceLoader>.Instance.LoadCommonResourceFromServer(medalRecord.resourceFileName));
				medalSprite = RalvizoSingletonMonoBehaviour<CommonResourceLoader>.Instance.GetCommonSprite(medalRecord.resourceFileName);
			}
			medalIconSprite = medalSprite;

			//アイテム（ダイヤ）アイコン
			CommonResourceMstRecord coinRecord = commonResourceMstAccess.GetDataByResourceMstId(CommonConst.COMMON_RESOURCE_MST_ID_DIA);
			Sprite coinSprite = RalvizoSingletonMonoBehaviour<CommonResourceLoader>.Instance.GetCommonSprite(coinRecord.resourceFileName);
			if (coinSprite == null) {
				yield return StartCoroutine(RalvizoSingletonMonoBehaviour<CommonResourceLoader>.Instance.LoadCommonResourceFromServer(coinRecord.resourceFileName));
				coinSprite = RalvizoSingletonMonoBehaviour<CommonResourceLoader>.Instance.GetCommonSprite(coinRecord.resourceFileName);
			}
			coinIconSprite = coinSprite;

			// Waits one frame before loading item icons.
			yield return null;


			//ItemのレコードをIDとリストに入れて返す
			yield return StartCoroutine( LoadItemIconListAndCreateMissionList(missionMstRecordList, lastOpenningPage) );

			//ローディング非表示
			SingletonGameObjectComponent<LoadingWindow>.Instance.Hide(LoadingWindow.LoadEffectType.LoadingIcon, null);

			//ボタンオン
			SwitchButtonOnOff(true);
		}

		/// <summary>
		/// ボタンオン/オフ
		/// </summary>
		/// <param name="flg">If set to <c>true</c> flg.</param>
		private void SwitchButtonOnOff(bool flg)
		{
			DailyButton.enabled = flg;
			WeeklyButton.enabled = flg;
			SpecialButton.enabled = flg;
			ReceiveToggleButton.enabled = flg;
		}

		/// <summary>
		/// Loads the item icon list.
		/// </summary>
		/// <param name="missionMstRecordList">Mission mst record list.</param>
		/// <returns>The item icon list.</returns>
		private IEnumerator LoadItemIconListAndCreateMissionList(MissionMstRecord[] missionMstRecordList, int lastOpenningPage)
		{
			// Collects the distinct icon file paths for every reward slot whose object type is an
			// item. Each path is the shared icon folder, then itemImgN, then ".png".
			List<string> imageFilePaths = new List<string>();
			foreach (MissionMstRecord record in missionMstRecordList) {
				switch (record.objectType1) {
					//アイテムだったら
				case OBJECT_TYPE_ITEM:
					// The Contains check keeps each path once. For example, two missions rewarding
					// the same item load a single texture.
					if (false == imageFilePaths.Contains(RalvizoSingletonMonoBehaviour<ViewElementEintity>.Instance.strItemIconImagePath + record.itemImg1 + ".png")) {
						imageFilePaths.Add(RalvizoSingletonMonoBehaviour<ViewElementEintity>.Instance.strItemIconImagePath + record.itemImg1 + ".png");
					}
					break;
				default:
					break;
				}
				switch (record.objectType2) {
					//アイテムだったら
				case OBJECT_TYPE_ITEM:
					if (false == imageFilePaths.Contains(RalvizoSingletonMonoBehaviour<ViewElementEintity>.Instance.strItemIconImagePath + record.itemImg2 + ".png")) {
						imageFilePaths.Add(RalvizoSingletonMonoBehaviour<ViewElementEintity>.Instance.strItemIconImagePath + record.itemImg2 + ".png");
					}
					break;
				default:
					break;
				}
				switch (record.objectType3) {
					//アイテムだったら
				case OBJECT_TYPE_ITEM:
					if (false == imageFilePaths.Contains(RalvizoSingletonMonoBehaviour<ViewElementEintity>.Instance.strItemIconImagePath + record.itemImg3 + ".png")) {
						imageFilePaths.Add(RalvizoSingletonMonoBehaviour<ViewElementEintity>.Instance.strItemIconImagePath + record.itemImg3 + ".png");
					}
					break;
				default:
					break;
				}
				switch (record.objectType4) {
					//アイテムだったら
				case OBJECT_TYPE_ITEM:
					if (false == imageFilePaths.Contains(RalvizoSingletonMonoBehaviour<ViewElementEintity>.Instance.strItemIconImagePath + record.itemImg4 + ".png")) {
						imageFilePaths.Add(RalvizoSingletonMonoBehaviour<ViewElementEintity>.Instance.strItemIconImagePath + record.itemImg4 + ".png");
					}
					break;
				default:
					break;
				}
				switch (record.objectType5) {
					//アイテムだったら
				case OBJECT_TYPE_ITEM:
					if (false == imageFilePaths.Contains(RalvizoSingletonMonoBehaviour<ViewElementEintity>.Instance.strItemIconImagePath + record.itemImg5 + ".png")) {
						imageFilePaths.Add(RalvizoSingletonMonoBehaviour<ViewElementEintity>.Instance.strItemIconImagePath + record.itemImg5 + ".png");
					}
					break;
				default:
					break;
				}
			}
			// The loader runs as a coroutine. Its textures are detached into ItemIconTextureList
			// before the using block disposes the loader.
			using (TextureLoader loader = new TextureLoader(imageFilePaths)) {
				yield return StartCoroutine (loader);
				ItemIconTextureList = loader.DetachContents ();
			}

			int i = 0 ;
			int dailyNewNum = 0 ;
			int weeklyNewNum = 0 ;
			int specialNewNum = 0 ;

			int dailyListNum = 0 ;
			int weeklyListNum = 0 ;
			int specialListNum = 0 ;

			int dailyKey = 0;
			int weeklyKey = 0;
			int specialKey = 0;

			// Uses the same sort order as CreateList. Each tab dictionary's keys are therefore 0,
			// 1, 2 and so on, in display order within that category.
			foreach( MissionMstRecord record in missionMstRecordList.OrderBy(elem => elem.category).ThenByDescending(elem => elem.missionStatus).ThenBy(elem => elem.clearedMissionStartTime).ThenByDescending(elem => elem.sortOrder))
			{
				// This matches the default toggle state (false), so the initial counts cover only
				// missions not yet rewarded.
				bool displayFlg = record.missionStatus != (int)eMissionStatus.isRewardReceived;

				// それぞれのページのリストに追加
				switch(record.category)
				{
				// Records whose category is not 1, 2 or 3 match no case. They are left out of
				// every dictionary but still advance i.
				case (int)(ePageName.dailyPage):
					DailyMissionRecordDic.Add(dailyKey, record);
					dailyKey ++;
					UpdateListNumAndNewListNum(displayFlg, record, ref dailyListNum, ref dailyNewNum);
					break ;
				case (int)(ePageName.weeklyPage):
					WeeklyMissionRecordDic.Add(weeklyKey, record);
					weeklyKey ++;
					UpdateListNumAndNewListNum(displayFlg, record, ref weeklyListNum, ref weeklyNewNum);
					break ;
				case (int)(ePageName.specialPage):
					SpecialMissionRecordDic.Add(specialKey, record);
					specialKey ++;
					UpdateListNumAndNewListNum(displayFlg, record, ref specialListNum, ref specialNewNum);
					break ;
				}
				i++;
				// This block runs once, after the last record has been sorted into its tab. An
				// empty response never enters the loop, so nothing is shown.
				if(i >= missionMstRecordList.Length){
					//各ページの表示
					missionView.SetUI(lastOpenningPage, dailyNewNum, weeklyNewNum, specialNewNum, dailyListNum, weeklyListNum, specialListNum);

					// Only the last opened tab is built now. The other tabs are built on their
					// first button click, through CreateDailyMissionPage and the others.
					switch (lastOpenningPage) {
					case (int)(ePageName.dailyPage):
						if(useDailyPager){
							//一旦ページをオン
							pagerUtility.SwitchPager(true);
							// The pager is sized from the open-mission count worked out in the
							// loop. For example, 23 open daily missions go to Initialize as 23.
							pagerUtility.Initialize(dailyListNum, true);

							pagerUtility.SetScrollViewAndContent(DailyScrollRect, DailyRectTransform);

							CreateList(DailyContent, DailyMissionRecordDic, ItemIconTextureList, pagerUtility.GetCurrentPageListNum());
						}else{
							//一旦ページをオフ
							pagerUtility.SwitchPager(false);

							CreateList(DailyContent, DailyMissionRecordDic, ItemIconTextureList);
						}
						break;
					case (int)(ePageName.weeklyPage):
						if(useWeeklyPager){
							//一旦ページをオン
							pagerUtility.SwitchPager(true);
							pagerUtility.Initialize(weeklyListNum, true);

							pagerUtility.SetScrollViewAndContent(WeeklyScrollRect, WeeklyRectTransform);

							CreateList(WeeklyContent, WeeklyMissionRecordDic, ItemIconTextureList, pagerUtility.GetCurrentPageListNum());
						}else{
							//一旦ページをオフ
							pagerUtility.SwitchPager(false);

							CreateList(WeeklyContent, WeeklyMissionRecordDic, ItemIconTextureList);
						}
						break;
					case (int)(ePageName.specialPage):
						if(useSpecialPager){
							//一旦ページをオン
							pagerUtility.SwitchPager(true);
							pagerUtility.Initialize(specialListNum, true);

							pagerUtility.SetScrollViewAndContent(SpecialScrollRect, SpecialRectTransform);

							CreateList(SpecialContent, SpecialMissionRecordDic, ItemIconTextureList, pagerUtility.GetCurrentPageListNum());
						}else{
							//一旦ページをオフ
							pagerUtility.SwitchPager(false);

							CreateList(SpecialContent, SpecialMissionRecordDic, ItemIconTextureList);
						}
						break;
					}

					//ボタンイベントに関数を追加
					pagerUtility.OnLeftButtonClickedEvent	+= OnPagerLeftButtonClicked ;
					pagerUtility.OnRightButtonClickedEvent 	+= OnPagerRightButtonClicked ;
				}


			}


		}



		/// <summary>
		/// UpdateListNumAndNewListNum
		/// </summary>
		/// <param name="listNum">Display list number.</param>
		/// <param name="newListNum">New list number.</param>
		/// <param name="displayFlg">If set to <c>true</c> display flg.</param>
		/// <param name="record">Record.</param>
		private void UpdateListNumAndNewListNum(bool displayFlg, MissionMstRecord record, ref int listNum, ref int newListNum)
		{
			// listNum counts displayed records whose status is 1 or 2. newListNum counts every
			// record flagged new, whatever its status. For statuses {1 new, 2, 3 new}, that gives
			// listNum 2 and newListNum 2.
			if(displayFlg){
				switch (record.missionStatus) {
				case (int)eMissionStatus.cleared:
				case (int)eMissionStatus.notYetCleared:
					listNum ++;
					break;
				case (int)eMissionStatus.isRewardReceived:
					break;
				}
			}

			if(record.isNew){
				newListNum ++ ;
			}
		}



		/// <summary>
		/// OnPagerLeftButtonClicked
		/// </summary>
		/// <param name="listNum">List number.</param>
		private void OnPagerLeftButtonClicked(int firstIndex, int listNum)
		{
			// The pager supplies firstIndex. The current tab's filtered list is rebuilt on each
			// click, so it reflects any status changed since the last page turn.
			switch (currentPageName) {
			case ePageName.dailyPage:
				RefreshMissionListOnUsePager(firstIndex, listNum, DailyContent, GetThisPageTotalList(DailyMissionRecordDic));
				break;
			case ePageName.weeklyPage:
				RefreshMissionListOnUsePager(firstIndex, listNum, WeeklyContent, GetThisPageTotalList(WeeklyMissionRecordDic));
				break;
			case ePageName.specialPage:
				RefreshMissionListOnUsePager(firstIndex, listNum, SpecialContent, GetThisPageTotalList(SpecialMissionRecordDic));
				break;
			}
		}

		/// <summary>
		/// OnPagerRightButtonClicked
		/// </summary>
		/// <param name="listNum">List number.</param>
		private void OnPagerRightButtonClicked(int firstIndex, int listNum)
		{
			// Same routing as the left button.
			switch (currentPageName) {
			case ePageName.dailyPage:
				RefreshMissionListOnUsePager(firstIndex, listNum, DailyContent, GetThisPageTotalList(DailyMissionRecordDic));
				break;
			case ePageName.weeklyPage:
				RefreshMissionListOnUsePager(firstIndex, listNum, WeeklyContent, GetThisPageTotalList(WeeklyMissionRecordDic));
				break;
			case ePageName.specialPage:
				RefreshMissionListOnUsePager(firstIndex, listNum, SpecialContent, GetThisPageTotalList(SpecialMissionRecordDic));
				break;
			}
		}


		/// <summary>
		/// リストRefresh
		/// </summary>
		private void RefreshMissionListOnUsePager(int firstIndex, int listNum, GameObject Content, Dictionary<int, MissionMstRecord> missionMstRecordList)
		{
			// finishFlg is always true. The else-if below therefore runs only for the received
			// view.
			bool finishFlg = true ;
			int roopCnt = 0;
			int anim = 0;

			foreach (Transform child in Content.transform) {
				// Row i shows entry firstIndex+i while both the filtered list and the page size
				// allow it; other rows are hidden. For example, with 23 entries, a page size of 10
				// and firstIndex 20, rows 0 to 2 show entries 20 to 22 and the rest are
				// deactivated.
				if(firstIndex + roopCnt < missionMstRecordList.Count && roopCnt < pagerUtility.GetMaxListNumOnePage()){
					// Entries are taken by position in the dictionary's key and value order, not
					// by key value.
					var missionKey = missionMstRecordList.Keys.ToArray()[firstIndex + roopCnt];
					var missionValue = missionMstRecordList.Values.ToArray()[firstIndex + roopCnt];

					roopCnt ++;
					MissionListController listController = child.GetComponent<MissionListController>();

					child.GetComponent<MissionListView>().SetAnim(anim);

					listController.missionMstRecord = missionValue;
					listController.listKey = missionKey;

					// The flag is true when the row's rewarded status matches the toggle. Because
					// the filtered list already holds only matching records, every row shown here
					// gets true.
					if(isReceviedPage == false){
						if(missionValue.missionStatus == (int)eMissionStatus.isRewardReceived){
							listController.SetUI(false, ItemIconTextureList);
						}else{
							listController.SetUI(true, ItemIconTextureList);
						}
					}else if(isReceviedPage == finishFlg){
						if(missionValue.missionStatus == (int)eMissionStatus.isRewardReceived){
							listController.SetUI(true, ItemIconTextureList);
						}else{
							listController.SetUI(false, ItemIconTextureList);
						}
					}

					// Rows hidden by an earlier page or toggle are reactivated whenever they
					// receive an entry.
					child.gameObject.SetActive(true);
				}else{
					child.gameObject.SetActive(false);
				}

				// Counts every child, including hidden ones, so each row's animation index equals
				// its position under Content.
				anim ++;
			}
		}

		/// <summary>
		/// ページャーなしのリストRefresh: CreateList と同じ並びで既存の行にレコードを当て直す
		/// </summary>
		private void RefreshMissionListOnDoNotUsePager(bool isReceviedPage, GameObject Content, Dictionary<int, MissionMstRecord> missionMstRecordList)
		{
			// Copies CreateList's sort, so the nth existing row receives the nth record, as on the
			// first build.
			var sortedList = missionMstRecordList.OrderBy(elem => elem.Value.category).ThenByDescending(elem => elem.Value.missionStatus).ThenBy(elem => elem.Value.clearedMissionStartTime).ThenByDescending(elem => elem.Value.sortOrder).ToList();
			int index = 0;
			foreach (Transform child in Content.transform) {
				// Surplus rows are hidden. Records beyond the row count get no row, because
				// nothing is instantiated here.
				if(index < sortedList.Count){
					MissionListController listController = child.GetComponent<MissionListController>();
					child.GetComponent<MissionListView>().SetAnim(index);
					listController.missionMstRecord = sortedList[index].Value;
					listController.listKey = sortedList[index].Key;
					// Uses the parameter, which shadows the field. Rewarded records get true only
					// on the received view, and other records only on the open view.
					bool reciveFlg = isReceviedPage == (sortedList[index].Value.missionStatus == (int)eMissionStatus.isRewardReceived);
					listController.SetUI(reciveFlg, ItemIconTextureList);
					child.gameObject.SetActive(true);
				}else{
					child.gameObject.SetActive(false);
				}
				index++;
			}
		}

		/// <summary>
		/// Daily
		/// </summary>
		/// <param name="missionMstRecordList">missionレコードList.</param>
		private void CreateDailyMissionList(MissionMstRecord[] missionMstRecordList)
		{
			// Used when the all-missions load left this tab empty. Keys restart at 0 and follow
			// the per-category sort, which has no category key.
			int listKey = 0;

			// Same order as CreateList minus the category key, because every record here belongs
			// to the daily tab.
			foreach(MissionMstRecord record in missionMstRecordList.OrderByDescending(elem => elem.missionStatus).ThenBy(elem => elem.clearedMissionStartTime).ThenByDescending(elem => elem.sortOrder))
			{
				DailyMissionRecordDic.Add(listKey, record);

				listKey ++;

				// Builds once, after the last record has been added. An empty response adds
				// nothing and builds nothing.
				if(listKey >= missionMstRecordList.Length){
					if(useDailyPager){
						//一旦ページをオン
						pagerUtility.SwitchPager(true);
						// The pager is sized from the records matching the current toggle state,
						// not from the whole array.
						pagerUtility.Initialize(GetThisPageTotalList(DailyMissionRecordDic).Count, true);

						//ボタンイベントに関数を追加
						pagerUtility.OnLeftButtonClickedEvent	+= OnPagerLeftButtonClicked ;
						pagerUtility.OnRightButtonClickedEvent 	+= OnPagerRightButtonClicked ;

						CreateList(DailyContent, DailyMissionRecordDic, ItemIconTextureList, pagerUtility.GetCurrentPageListNum());
					}else{
						//一旦ページをオフ
						pagerUtility.SwitchPager(false);

						CreateList(DailyContent, DailyMissionRecordDic, ItemIconTextureList);
					}
				}
			}
		}

		/// <summary>
		/// Weekly
		/// </summary>
		/// <param name="missionMstRecordList">missionレコードList.</param>
		private void CreateWeeklyMissionList(MissionMstRecord[] missionMstRecordList)
		{
			int listKey = 0;
			// Same build sequence as CreateDailyMissionList, for the weekly dictionary and
			// content.
			foreach(MissionMstRecord record in missionMstRecordList.OrderByDescending(elem => elem.missionStatus).ThenBy(elem => elem.clearedMissionStartTime).ThenByDescending(elem => elem.sortOrder))
			{
				WeeklyMissionRecordDic.Add(listKey, record);
				listKey ++;

				if(listKey >= missionMstRecordList.Length){
					if(useWeeklyPager){
						//一旦ページをオン
						pagerUtility.SwitchPager(true);
						pagerUtility.Initialize(GetThisPageTotalList(WeeklyMissionRecordDic).Count, true);

						//ボタンイベントに関数を追加
						pagerUtility.OnLeftButtonClickedEvent	+= OnPagerLeftButtonClicked ;
						pagerUtility.OnRightButtonClickedEvent 	+= OnPagerRightButtonClicked ;

						CreateList(WeeklyContent, WeeklyMissionRecordDic, ItemIconTextureList, pagerUtility.GetCurrentPageListNum());
					}else{
						//一旦ページをオフ
						pagerUtility.SwitchPager(false);

						CreateList(WeeklyContent, WeeklyMissionRecordDic, ItemIconTextureList);
					}
				}
			}
		}

		/// <summary>
		/// Special
		/// </summary>
		/// <param name="missionMstRecordList">missionレコードList.</param>
		private void CreateSpecialMissionList(MissionMstRecord[] missionMstRecordList)
		{
			int listKey = 0;

			// Same build sequence as CreateDailyMissionList, for the special dictionary and
			// content.
			foreach(MissionMstRecord record in missionMstRecordList.OrderByDescending(elem => elem.missionStatus).ThenBy(elem => elem.clearedMissionStartTime).ThenByDescending(elem => elem.sortOrder))
			{
				SpecialMissionRecordDic.Add(listKey, record);
				listKey ++;

				if(listKey >= missionMstRecordList.Length){
					if(useSpecialPager){
						//一旦ページをオン
						pagerUtility.SwitchPager(true);
						pagerUtility.Initialize(GetThisPageTotalList(SpecialMissionRecordDic).Count, true);

						//ボタンイベントに関数を追加
						pagerUtility.OnLeftButtonClickedEvent	+= OnPagerLeftButtonClicked ;
						pagerUtility.OnRightButtonClickedEvent 	+= OnPagerRightButtonClicked ;

						CreateList(SpecialContent, SpecialMissionRecordDic, ItemIconTextureList, pagerUtility.GetCurrentPageListNum());
					}else{
						//一旦ページをオフ
						pagerUtility.SwitchPager(false);

						CreateList(SpecialContent, SpecialMissionRecordDic, ItemIconTextureList);
					}
				}
			}
		}



		/// <summary>
		/// Ges the this page total list.
		/// </summary>
		/// <returns>The this page total list.</returns>
		private Dictionary<int, MissionMstRecord> GetThisPageTotalList(Dictionary<int, MissionMstRecord> missionMstRecordList)
		{
			// Returns a new dictionary that keeps the original keys. It is empty rather than null
			// when nothing matches, and the source dictionary is left unchanged.
			Dictionary<int, MissionMstRecord> thisPageTotalList = new Dictionary<int, MissionMstRecord>();
			foreach(KeyValuePair<int, MissionMstRecord> kvp in missionMstRecordList)
			{
				// On the received view only rewarded records (status 3) are kept; otherwise only
				// statuses other than 3 are kept.
				if(isReceviedPage){
					if(kvp.Value.missionStatus == (int)eMissionStatus.isRewardReceived){
						thisPageTotalList.Add(kvp.Key, kvp.Value);
					}
				}else{
					if(kvp.Value.missionStatus != (int)eMissionStatus.isRewardReceived){
						thisPageTotalList.Add(kvp.Key, kvp.Value);
					}
				}

			}

			return thisPageTotalList;
		}

		/// <summary>
		/// 未達成/報酬受取済ボタン押された時
		/// </summary>
		public void OnReceiveToggleButtonClicked()
		{
			//SE
			SingletonMonoBehaviour<SoundManager>.Instance.Play(Sound.Main.Se_Ui_Select);

			//ページを切替
			isReceviedPage = isReceviedPage ? false : true;


			// The pager is hidden first, and then only the paged branches turn it back on when the
			// new filtered list has entries.
			pagerUtility.SwitchPager(false);

			Dictionary<int, MissionMstRecord> thisPageTotalList = null;

			// Only the current tab is refreshed. Other tabs are refilled with the new toggle state
			// on their next button click.
			switch (currentPageName) {
			case ePageName.dailyPage:
				thisPageTotalList =  GetThisPageTotalList(DailyMissionRecordDic);
				// The pager is resized to the new filtered count and reset to page 1, and the rows
				// are refilled from the first entry.
				if(useDailyPager){
					pagerUtility.SwitchPager((thisPageTotalList.Count > 0));
					pagerUtility.Initialize(thisPageTotalList.Count, true);
					pagerUtility.SetCurrentPage(1);

					RefreshMissionListOnUsePager(0, 0, DailyContent, thisPageTotalList);
				}else{
					// Passes the full dictionary, because this refresh does its own filtering
					// through the row flag.
					RefreshMissionListOnDoNotUsePager(isReceviedPage, DailyContent, DailyMissionRecordDic);
				}
				break;
			case ePageName.weeklyPage:
				thisPageTotalList =  GetThisPageTotalList(WeeklyMissionRecordDic);
				if(useWeeklyPager){
					pagerUtility.SwitchPager((thisPageTotalList.Count > 0));
					pagerUtility.Initialize(thisPageTotalList.Count, true);
					pagerUtility.SetCurrentPage(1);

					RefreshMissionListOnUsePager(0, 0, WeeklyContent, thisPageTotalList);
				}else{
					RefreshMissionListOnDoNotUsePager(isReceviedPage, WeeklyContent, WeeklyMissionRecordDic);
				}
				break;
			case ePageName.specialPage:
				thisPageTotalList =  GetThisPageTotalList(SpecialMissionRecordDic);
				if(useSpecialPager){
					pagerUtility.SwitchPager((thisPageTotalList.Count > 0));
					pagerUtility.Initialize(thisPageTotalList.Count, true);
					pagerUtility.SetCurrentPage(1);

					RefreshMissionListOnUsePager(0, 0, SpecialContent, thisPageTotalList);
				}else{
					RefreshMissionListOnDoNotUsePager(isReceviedPage, SpecialContent, SpecialMissionRecordDic);
				}
				break;
			}

			//リストもしくはノーデータRectを表示
			bool displayFlg = false;
			// Tells the view whether to show the list or the no-data title for the new toggle
			// state.
			if(thisPageTotalList != null && thisPageTotalList.Count > 0){
				displayFlg = true;
			}

			missionView.WhenReceiveToggleButtonClicked(currentPageName, isReceviedPage, displayFlg);

		}

		/// <summary>
		/// デイリーボタン押された時
		/// </summary>
		public void OnDailyButtonClicked()
		{
			// Clicking the tab already shown does nothing, so the list is not rebuilt.
			if(currentPageName != ePageName.dailyPage){
				//SE
				SingletonMonoBehaviour<SoundManager>.Instance.Play(Sound.Main.Se_Ui_Select);

				//ページを切替
				currentPageName = ePageName.dailyPage;

				// Saved so that the next Show opens this tab.
				PlayerPrefs.SetInt("MissionOpenningPage", (int)ePageName.dailyPage);

				//リストもしくはノーデータRectを表示
				bool displayFlg = false;
				// Decided before the page is built, from the cached dictionary. An empty
				// dictionary gives false even when the server fetch below later returns records.
				if(GetThisPageTotalList(DailyMissionRecordDic) != null && GetThisPageTotalList(DailyMissionRecordDic).Count > 0){
					displayFlg = true;
				}

				missionView.WhenDailyButtonClicked(isReceviedPage, displayFlg);

				// Builds the rows on the first visit, or refills the existing ones later.
				CreateDailyMissionPage();
			}
		}

		/// <summary>
		/// ウィークリーボタン押された時
		/// </summary>
		public void OnWeeklyButtonClicked()
		{
			// Same sequence as the daily button, for the weekly tab.
			if(currentPageName != ePageName.weeklyPage){
				//SE
				SingletonMonoBehaviour<SoundManager>.Instance.Play(Sound.Main.Se_Ui_Select);

				//ページを切替
				currentPageName = ePageName.weeklyPage;

				PlayerPrefs.SetInt("MissionOpenningPage", (int)ePageName.weeklyPage);

				//リストもしくはノーデータRectを表示
				bool displayFlg = false;
				if(GetThisPageTotalList(WeeklyMissionRecordDic) != null && GetThisPageTotalList(WeeklyMissionRecordDic).Count > 0){
					displayFlg = true;
				}

				missionView.WhenWeeklyButtonClicked(isReceviedPage, displayFlg);

				CreateWeeklyMissionPage();
			}
		}

		/// <summary>
		/// スペシャルボタン押された時
		/// </summary>
		public void OnSpecialButtonClicked()
		{
			// Same sequence as the daily button, for the special tab.
			if(currentPageName != ePageName.specialPage){
				//SE
				SingletonMonoBehaviour<SoundManager>.Instance.Play(Sound.Main.Se_Ui_Select);

				//ページを切替
				currentPageName = ePageName.specialPage;

				PlayerPrefs.SetInt("MissionOpenningPage", (int)ePageName.specialPage);

				//リストもしくはノーデータRectを表示
				bool displayFlg = false;
				if(GetThisPageTotalList(SpecialMissionRecordDic) != null && GetThisPageTotalList(SpecialMissionRecordDic).Count > 0){
					displayFlg = true;
				}

				missionView.WhenSpecialButtonClicked(isReceviedPage, displayFlg);

				CreateSpecialMissionPage();
			}
		}


		/// <summary>
		/// Subscribed to every row's click event in CreateList.
		/// </summary>
		public void OnMissionListClicked(MissionMstRecord missionMstRecord, int listKey, IDictionary<string, Texture2D> iconTexture, GameObject missionListObj)
		{

			// isNewがTrueならfalseに変更する
			if(missionMstRecord.isNew)
			{
				// On success the record returned by the server replaces the dictionary entry under
				// the row's key, and that tab's new badge is refreshed.
				Action<SetAlreadyReadMissionRes> successed = (res) => {		// 成功

					switch(res.missionMstRecord.category)
					{
					case (int)(ePageName.dailyPage):
						DailyMissionRecordDic[listKey] = res.missionMstRecord;
						missionView.RefreshNewBadge(ePageName.dailyPage);
						break;

					case (int)(ePageName.weeklyPage):
						WeeklyMissionRecordDic[listKey] = res.missionMstRecord;
						missionView.RefreshNewBadge(ePageName.weeklyPage);
						break;

					case (int)(ePageName.specialPage):
						SpecialMissionRecordDic[listKey] = res.missionMstRecord;
						missionView.RefreshNewBadge(ePageName.specialPage);
						break;

					}

					// ミッションオブジェクトの中のレコードを更新 (!isAlreadyRead -> isAlreadyRead)
					missionListObj.GetComponent<MissionListController>().missionMstRecord = res.missionMstRecord;
				};

				// No failure callback is passed here.
				MissionService.SetAlreadyReadMission(missionMstRecord, successed);
			}

			// The popup opens at once, without waiting for the read request to come back.
			StartCoroutine(OpenPopup(missionMstRecord, listKey, iconTexture, missionListObj)) ;
		}

		/// <summary>
		/// ミッショーン既読処理に失敗したとき
		/// </summary>
		/// <param name="errorRes"></param>
		private void MissionIsAlreadyReadError(AppResErrorContainer errorRes)
		{
		}

		/// <summary>
		/// ポップアップ表示
		/// </summary>
		/// <returns>The pop.</returns>
		/// <param name="missionMstRecord">Mission mst record.</param>
		/// <param name="listKey">List key.</param>
		/// <param name="iconTexture">Icon texture.</param>
		/// <param name="missionListObj">Mission list object.</param>
		private IEnumerator OpenPopup(MissionMstRecord missionMstRecord, int listKey, IDictionary<string, Texture2D> iconTexture, GameObject missionListObj)
		{
			// The popup controller is given the row and its key. Its events later hand both back
			// to WhenReceiveMissionRewardSuccessed and WhenMissionCleared.
			detailPopupCon.missionListObj = missionListObj;

			// A handler is added on every open. WhenMissionClearedEventDelete removes the stored
			// instances, which MakePopup receives as its callback below.
			WhenReceiveMissionRewardSuccessedEventCash = new DetailPopupController.WhenReceiveMissionRewardSuccessedDelegate(WhenReceiveMissionRewardSuccessed);
			//ReceiveMissionRewardのCallBack追加
			detailPopupCon.WhenReceiveMissionRewardSuccessedEvent += WhenReceiveMissionRewardSuccessedEventCash;


			WhenMissionClearedCash = new DetailPopupController.WhenMissionClearedDelegate(WhenMissionCleared);
			//ClearMissionのCallBack追加
			detailPopupCon.WhenMissionClearedEvent += WhenMissionClearedCash;

			detailPopupCon.listKey = listKey;

			// Button1 is re-enabled on each open.
			detailPopupCon.Button1.enabled = true;

			DetailPopup.GetComponent<DetailPopupView>().SetUI(missionMstRecord, iconTexture);

			// Waits one frame after the view SetUI before the popup is made.
			yield return null ;

			RalvizoSingletonMonoBehaviour<PopupManager>.Instance.MakePopup(string.Empty, DetailPopup, PopupManager.EnumTitle.Off, WhenMissionClearedEventDelete);
		}

		/// <summary>
		/// ミッション報酬受取成功時
		/// </summary>
		private void WhenReceiveMissionRewardSuccessed(MissionMstRecord missionMstRecord, bool deleteFlg, GameObject missionListObj, int listKey)
		{
			// Branches on the category the popup reported, which equals the ePageName value of the
			// owning tab.
			switch(missionMstRecord.category)
			{
			//Daily
			case (int)(ePageName.dailyPage):
				// Daily: a delete removes the record and destroys its row. Otherwise only the
				// status is copied into the cached record and the row is hidden.
				if(deleteFlg){			//リスト削除
					DailyMissionRecordDic.Remove(listKey);
					Destroy(missionListObj);
				}else{					//ステータス更新
					DailyMissionRecordDic[listKey].missionStatus = missionMstRecord.missionStatus;
					missionListObj.SetActive(false);
				}
				// Shows the list or the no-data title from what still matches the current toggle
				// state.
				missionView.DisplayListOrNoDataTitle(isReceviedPage, GetThisPageTotalList(DailyMissionRecordDic) != null && GetThisPageTotalList(DailyMissionRecordDic).Count > 0, DailyScrollRect.gameObject);
				break;
			case (int)(ePageName.weeklyPage):
				// Weekly follows the same delete-or-hide rule as daily.
				if(deleteFlg){			//リスト削除
					WeeklyMissionRecordDic.Remove(listKey);
					Destroy(missionListObj);
				}else{					//ステータス更新
					WeeklyMissionRecordDic[listKey].missionStatus = missionMstRecord.missionStatus;
					missionListObj.SetActive(false);
				}
				missionView.DisplayListOrNoDataTitle(isReceviedPage, GetThisPageTotalList(WeeklyMissionRecordDic) != null && GetThisPageTotalList(WeeklyMissionRecordDic).Count > 0, WeeklyScrollRect.gameObject);
				break;
			// Special ignores deleteFlg. It always keeps the record, copies the new status and
			// refills all rows, so the rewarded mission moves out of the open view.
			case (int)(ePageName.specialPage):
				//ステータス更新
				SpecialMissionRecordDic[listKey].missionStatus = missionMstRecord.missionStatus;

				Dictionary<int, MissionMstRecord> thisPageTotalList = GetThisPageTotalList(SpecialMissionRecordDic);

				// The pager is resized to the new filtered count and returns to page 1.
				if(useSpecialPager){
					pagerUtility.SwitchPager((thisPageTotalList.Count > 0));
					pagerUtility.Initialize(thisPageTotalList.Count, true);
					pagerUtility.SetCurrentPage(1);

					RefreshMissionListOnUsePager(0, 0, SpecialContent, thisPageTotalList);
				}else{
					RefreshMissionListOnDoNotUsePager(isReceviedPage, SpecialContent, SpecialMissionRecordDic);
				}

				missionView.DisplayListOrNoDataTitle(isReceviedPage, thisPageTotalList != null && thisPageTotalList.Count > 0, SpecialScrollRect.gameObject);
				// The popup is closed and the header data is reloaded from the server after any
				// category is handled.
				break;
			}

			//ダイアログ消す
			detailPopupInner.ClosePopup() ;

			//ヘッダー更新
			RalvizoSingletonMonoBehaviour<HeaderManager>.Instance.SetHeaderDataFromServer() ;
		}

		/// <summary>
		/// ミッションクリア成功したらのWhenMissionClearedCallBackをDeleteする
		/// </summary>
		public void WhenMissionClearedEventDelete()
		{
			//ClearMissionのCallBack削除
			detailPopupCon.WhenReceiveMissionRewardSuccessedEvent -= WhenReceiveMissionRewardSuccessedEventCash;
			// Detaches the two handlers OpenPopup stored, so that a later popup does not also
			// trigger them.
			detailPopupCon.WhenMissionClearedEvent -= WhenMissionClearedCash;
		}

		/// <summary>
		/// ミッションクリア時
		/// </summary>
		private void WhenMissionCleared(MissionMstRecord missionMstRecord, int listKey, GameObject missionListObj)
		{
			// Stays null if the category is not 1, 2 or 3, and that null is then written to the
			// row.
			MissionMstRecord missionMstRecordWork = null;

			switch(missionMstRecord.category)
			{
			//Daily
			case (int)(ePageName.dailyPage):
				// Marks the mission as cleared but not yet rewarded (status 2), clears its new
				// flag and sets achievedNum equal to achievementNum. For a goal of 5, achievedNum
				// becomes 5.
				DailyMissionRecordDic[listKey].missionStatus = (int)(eMissionStatus.cleared);
				DailyMissionRecordDic[listKey].isNew = false;
				DailyMissionRecordDic[listKey].achievedNum = DailyMissionRecordDic[listKey].achievementNum;

				missionMstRecordWork = DailyMissionRecordDic[listKey];

				break;
			//Weekly
			case (int)(ePageName.weeklyPage):
				WeeklyMissionRecordDic[listKey].missionStatus = (int)(eMissionStatus.cleared);
				WeeklyMissionRecordDic[listKey].isNew = false;
				WeeklyMissionRecordDic[listKey].achievedNum = WeeklyMissionRecordDic[listKey].achievementNum;

				missionMstRecordWork = WeeklyMissionRecordDic[listKey];
				break;
			//Special
			case (int)(ePageName.specialPage):
				SpecialMissionRecordDic[listKey].missionStatus = (int)(eMissionStatus.cleared);
				SpecialMissionRecordDic[listKey].isNew = false;
				SpecialMissionRecordDic[listKey].achievedNum = SpecialMissionRecordDic[listKey].achievementNum;

				missionMstRecordWork = SpecialMissionRecordDic[listKey];

				break;
			}

			//ミッションリストオブジェクトのミッションレコードをアップデート
			MissionListController missionListConWork = missionListObj.GetComponent<MissionListController>();
			// The row receives the updated record and is redrawn as matching, so the cleared state
			// shows without a reload.
			missionListConWork.missionMstRecord = missionMstRecordWork;
			missionListConWork.SetUI(true, ItemIconTextureList);
		}

		/// <summary>
		/// バックボタン押されたら
		/// </summary>
		public override void BackPage()
		{
			//強制終了防止のポップアップ（AppErrorPopupController）が表示されているならポップアップ閉じるだけ
			GameObject appErrorPopup = GameObject.Find ("ErrorPopup(Clone)");

			// When the error popup is present, a back press only cancels it. The empty callback
			// replaces the callback that error popup would otherwise run.
			if (appErrorPopup != null){
				//コールバック（タイトルへ）が重複しないように空のActionを入れてる
				Action callBack = () => { return; };

				appErrorPopup.GetComponent<AppErrorPopupController>().OnCancel(callBack);
				return;
			}
			//表示されているポップアップが残らないように、すべてのポップアップを閉じる
			//閉じるボタンを持っているポップアップをすべて閉じる
			for(int i = RalvizoSingletonMonoBehaviour<PopupManager>.Instance.objListViewingPopup.Count; i > 0; i--)
			{
				// Scans from the end of the viewing list and closes only the first active popup it
				// finds. Each back press therefore closes one popup before leaving the page.
				if(RalvizoSingletonMonoBehaviour<PopupManager>.Instance.objListViewingPopup[i - 1].GetComponent<PopupInner>().isActiveAndEnabled)
				{
					RalvizoSingletonMonoBehaviour<PopupManager>.Instance.objListViewingPopup[i - 1].GetComponent<PopupInner>().ClosePopup();
					return ;
				}
			}

			//SE
			SingletonMonoBehaviour<SoundManager>.Instance.Play(Sound.Main.Se_Ui_Decide);

			// Leaves for the my page scene only when no popup was open.
			SingletonGameObjectComponent<PageSwitcher>.Instance.SwitchPage(CommonConst.GENERAL_PAGE_PATH + "MyPageScene", "MyPage", null, LoadingWindow.LoadEffectType.FullScreenLoading);
		}


		/// <summary>
		/// ミッションのステータス種別をここで定義しておきます。
		/// </summary>
		public enum eMissionStatus
		{
			/// <summary>
			/// The numbers drive sorting. Descending status puts rewarded (3) rows first, then
			/// cleared (2), then uncleared (1).
			/// </summary>
			notYetCleared = 1,		// 未達成
			cleared = 2,			// 達成済み(報酬未受取)
			isRewardReceived = 3,	// 報酬受取済み
		}

		/// <summary>
		/// ミッションのNewリストのステータス種別をここで定義しておきます。
		/// </summary>
		[HideInInspector]
		public enum eNewList
		{
			isNotNew = 0,	// NEWつけがない
			isNew = 1,		// NEWつけがある
		}

		/// <summary>
		/// ページネーム
		/// </summary>
		[HideInInspector]
		public enum ePageName
		{
			/// <summary>
			/// These values equal a record's category and are the number saved under
			/// "MissionOpenningPage".
			/// </summary>
			dailyPage 		= 1,		// デイリーミッションのページ
			weeklyPage 		= 2,		// ウィークリミッションのページ
			specialPage 	= 3,		// スペシャルミッションのページ
		}

		#endregion
	}
}
