/*
 * Runs the history page. On Show it merges locally cached log records from the last seven days
 * with new ones fetched from the server. It then splits them newest-first into an acquisition list
 * and a consumption list, each capped at MAX_LIST_COUNT. After sorting, it sets up one pager per
 * list and instantiates the first page of rows, which later pages reuse through RefreshList. Two
 * tab buttons switch which list and pager are visible, and BackPage closes the topmost open popup
 * before leaving the page.
 */
using Lorroren.Common;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using System;

namespace Ralvizo
{
	public class HistoryController : PageRoot
	{
		/// <summary>
		/// Compared as ints with record.category; numbering starts at 0.
		/// </summary>
		public enum CommonHistoryLogCategory
		{
			initial,
			gacha,//ガチャ
			medalGacha,//メダルガチャ
			shop,//ショップ
			exchange,//交換所
			battleReward,//バトル報酬
			eventReward,//イベント報酬
			missionReward,//ミッション報酬
			apology,
			gift,
			merge,
			evolution, //進化
			sell //売却
		};

		/// <summary>
		/// Matched against record.objectType as ints, starting at 1.
		/// </summary>
		public enum CommonHistoryLogObjectType
		{
			item = 1,
			unit,
			gold,
			coin,
			medal,
		};

		/// <summary>
		/// Matched against record.type as ints; outOfdate records are listed with consumption.
		/// </summary>
		public enum CommonHistoryLogType
		{
			consumption = 1,
			acquisition,
			outOfdate,
		};

		/// <summary>
		/// Cap on each of the acquisition and consumption lists, not on the merged total.
		/// </summary>
		public const int MAX_LIST_COUNT = 1000;

		private List<CommonHistoryLogRecord> commonHistoryLogList = new List<CommonHistoryLogRecord>();
		/// <summary>
		/// Filled newest-first by the sync callback; RefreshList indexes straight into these, so
		/// their order is the paging order.
		/// </summary>
		private List<CommonHistoryLogRecord> AcquisitionList = new List<CommonHistoryLogRecord>();
		private List<CommonHistoryLogRecord> ConsumptionList = new List<CommonHistoryLogRecord>();
		public HistoryView historyView;

		[SerializeField]
		private GameObject listPrefab;
		[SerializeField]
		private GameObject popupInner;
		[SerializeField]
		private AcquisitionContents acquisitionContents;
		[SerializeField]
		private ConsumptionContents consumptionContents;
		public Sprite ButtonOnSprite;
		public Sprite ButtonOffSprite;

		[System.Serializable]
		public class AcquisitionContents
		{
			public Image buttonImage;
			public GameObject scrollView;
			public GameObject content;
			public GameObject pager;
			public PagerUtility pagerUtility;
		}

		[System.Serializable]
		public class ConsumptionContents
		{
			public Image buttonImage;
			public GameObject scrollView;
			public GameObject content;
			public GameObject pager;
			public PagerUtility pagerUtility;
		}

		public override void Show(object[] parameters=null)
		{
			base.Show(null);
			RalvizoSingletonMonoBehaviour<PopupManager>.Instance.SetObjInner (popupInner);
			// The sync callback shows the acquisition tab first, so the consumption pager starts
			// hidden.
			consumptionContents.pager.GetComponent<PagerUtility>().SwitchPager(false);

			GetCommonHistoryList();
		}

		private void GetCommonHistoryList()
		{
			int lastLogId = 0;
			string localCachePath = LocalDBManager.Instance.localCachePath (typeof(CommonHistoryLogRecord));
			// With no cache file, sync starts from log id 0; otherwise records older than seven
			// days are deleted locally and the newest cached id is sent instead.
			if (File.Exists (localCachePath)) {
				CommonHistoryLogAccess commonHistoryLogAccess = new CommonHistoryLogAccess ();
				var currentTime = AppUtilty.Now;
				var previousDate = currentTime.AddDays (-7);
				//Delete local
				commonHistoryLogAccess.DeleteCommonHistoryLogMstForPeriod(previousDate);
				//Get data to show
				commonHistoryLogList = commonHistoryLogAccess.GetCommonHistoryLogForPeriod(previousDate);
				//Get the highest logId
				foreach (var t in commonHistoryLogList.OrderByDescending(elem => elem.logId)) {
					lastLogId = t.logId;
					break;
				}
				CommonHistoryLogService.SyncCommonHistoryLog (lastLogId, (AppResBase res) => {
					SyncCommonHistoryLogCallBack(res.commonHistoryLogDataList);
				});
			}
			else {
				CommonHistoryLogService.SyncCommonHistoryLog (lastLogId, (AppResBase res) => {
					SyncCommonHistoryLogCallBack(res.commonHistoryLogDataList);
				});
			}
		}

		private void SyncCommonHistoryLogCallBack(CommonHistoryLogRecord[] commonHistoryLogDataList)
		{
			// Server records are appended after cached ones, and the createdTime sort below puts
			// both sources into one newest-first order.
			commonHistoryLogList.AddRange(commonHistoryLogDataList);
			if (commonHistoryLogList.Count > 0) {
				var acquisitionNum = 0;
				var consumptionNum = 0;
				var otherNum = 0;
				foreach (var recordTmp in commonHistoryLogList.OrderByDescending(elem => elem.createdTime)) {
					switch (recordTmp.type) {
						//consumption
						case (int)CommonHistoryLogType.consumption:
							if (consumptionNum < MAX_LIST_COUNT) {
								ConsumptionList.Add (recordTmp);
								consumptionNum++;
							}
							break;
						//acquisition
						case (int)CommonHistoryLogType.acquisition:
							if (acquisitionNum < MAX_LIST_COUNT) {
								AcquisitionList.Add (recordTmp);
								acquisitionNum++;
							}
							break;
						//outOfdate 
						case (int)CommonHistoryLogType.outOfdate:
							if (consumptionNum < MAX_LIST_COUNT) {
								ConsumptionList.Add (recordTmp);
								consumptionNum++;
							}
							break;
					}
					// Setup runs exactly once: here when both lists are full, or otherwise once
					// otherNum, counted on every record including unknown types, reaches the
					// total. Example: with 3 records and neither list full, setup fires on the
					// third iteration.
					if (acquisitionNum >= MAX_LIST_COUNT && consumptionNum >= MAX_LIST_COUNT) {
						historyView.SwitchNoDataObject (AcquisitionList, acquisitionContents.pagerUtility);
						SetUpListAndPager ();
						break;
					} else {
						otherNum++;
						if(otherNum >= commonHistoryLogList.Count){
							historyView.SwitchNoDataObject (AcquisitionList, acquisitionContents.pagerUtility);
							SetUpListAndPager ();
						}
					}
				}
			} else {
				// An empty history shows the no-data message and hides the pager without creating
				// rows or subscribing pager events.
				historyView.SwitchNoDataObject (new List<CommonHistoryLogRecord>(), acquisitionContents.pagerUtility);
			}
		}

		/// <summary>
		/// Creates rows from the newest record up to the pager's current page size; each row's
		/// index staggers its entry animation.
		/// </summary>
		private void CreateList(List<CommonHistoryLogRecord> recordList, Transform parent, int currentPageListNum)
		{
			var parentCount = 0;
			foreach (var record in recordList.OrderByDescending(elem => elem.createdTime)) {
				GameObject obj = GameObject.Instantiate (listPrefab);
				HistoryPrefabView V = obj.GetComponent<HistoryPrefabView> ();
				V.SetUI (record);
				V.StartAnimation (parentCount);
				Transform t = obj.transform;
				// Passing false keeps the prefab's local layout values under the new parent
				// instead of preserving its world position.
				t.SetParent (parent.transform, false);
				parentCount++;
				if (parentCount >= currentPageListNum) {
					break;
				}
			}
		}

		public void OnAcquisitionButtonClicked()
		{
			SingletonMonoBehaviour<SoundManager>.Instance.Play(Sound.Main.Se_Ui_Select);
			acquisitionContents.buttonImage.sprite = ButtonOnSprite;
			consumptionContents.buttonImage.sprite = ButtonOffSprite;
			// Hide the other tab's list and pager first; SwitchNoDataObject then sets this tab's
			// pager and no-data message from the list size.
			consumptionContents.scrollView.SetActive (false);
			consumptionContents.pagerUtility.SwitchPager (false);
			if(AcquisitionList.Count > 0){
				acquisitionContents.scrollView.SetActive (true);
			} else {
				acquisitionContents.scrollView.SetActive (false);
			}
			historyView.SwitchNoDataObject (AcquisitionList, acquisitionContents.pagerUtility);
			// Reset the hidden list to the top so it opens at its first row next time.
			consumptionContents.scrollView.GetComponent<ScrollRect> ().verticalNormalizedPosition = 1;
			historyView.SetNoDataText ("獲得");
		}

		public void OnConsumptionButtonClicked()
		{
			SingletonMonoBehaviour<SoundManager>.Instance.Play(Sound.Main.Se_Ui_Select);
			consumptionContents.buttonImage.sprite = ButtonOnSprite;
			acquisitionContents.buttonImage.sprite = ButtonOffSprite;
			acquisitionContents.scrollView.SetActive (false);
			acquisitionContents.pagerUtility.SwitchPager (false);
			if(ConsumptionList.Count > 0){
				consumptionContents.scrollView.SetActive (true);
			} else {
				consumptionContents.scrollView.SetActive (false);
			}
			historyView.SwitchNoDataObject (ConsumptionList, consumptionContents.pagerUtility);
			acquisitionContents.scrollView.GetComponent<ScrollRect> ().verticalNormalizedPosition = 1;
			historyView.SetNoDataText ("消費");
		}

		private void SetUpListAndPager ()
		{
			// Pagers are sized from the final list counts, so this must follow the sorting loop.
			acquisitionContents.pagerUtility.Initialize(AcquisitionList.Count, true);
			consumptionContents.pagerUtility.Initialize(ConsumptionList.Count, true);
			acquisitionContents.pagerUtility.OnLeftButtonClickedEvent+= OnAcquisitionPagerLeftButtonClicked;
			acquisitionContents.pagerUtility.OnRightButtonClickedEvent+= OnAcquisitionPagerRightButtonClicked;
			consumptionContents.pagerUtility.OnLeftButtonClickedEvent+= OnConsumptionPagerUtilityPagerLeftButtonClicked;
			consumptionContents.pagerUtility.OnRightButtonClickedEvent += OnConsumptionPagerUtilityPagerRightButtonClicked;
			CreateList(AcquisitionList, acquisitionContents.content.transform, acquisitionContents.pagerUtility.GetCurrentPageListNum());
			CreateList(ConsumptionList, consumptionContents.content.transform, consumptionContents.pagerUtility.GetCurrentPageListNum());
		}

		void OnAcquisitionPagerLeftButtonClicked (int index, int listNum)
		{
			// The new page's first index is all RefreshList needs to refill the rows.
			RefreshList (index, acquisitionContents.content, acquisitionContents.pagerUtility, AcquisitionList);
		}

		void OnAcquisitionPagerRightButtonClicked (int index, int listNum)
		{
			RefreshList (index, acquisitionContents.content, acquisitionContents.pagerUtility, AcquisitionList);
		}

		void OnConsumptionPagerUtilityPagerLeftButtonClicked (int index, int listNum)
		{
			RefreshList (index, consumptionContents.content, consumptionContents.pagerUtility, ConsumptionList);
		}

		void OnConsumptionPagerUtilityPagerRightButtonClicked (int index, int listNum)
		{
			RefreshList (index, consumptionContents.content, consumptionContents.pagerUtility, ConsumptionList);
		}

		/// <summary>
		/// Reuses the rows CreateList made: each shows historyList[firstIndex + k] while records
		/// and page space remain, and the rest are hidden. Example: with 25 records, 10 per page
		/// and firstIndex 20, rows 0–4 show records 20–24 and rows 5–9 are hidden.
		/// </summary>
		private void RefreshList(int firstIndex, GameObject Content, PagerUtility pagerUtility, List<CommonHistoryLogRecord> historyList)
		{
			var parentCount = 0;
			foreach (Transform t in Content.transform) {
				if ((firstIndex + parentCount) < historyList.Count && parentCount < pagerUtility.GetMaxListNumOnePage ()) {
					var record = historyList [firstIndex + parentCount];
					HistoryPrefabView V = t.GetComponent<HistoryPrefabView> ();
					V.SetUI (record);
					V.StartAnimation (parentCount);
					t.gameObject.SetActive (true);
					parentCount++;
				}else{
					t.gameObject.SetActive (false);
				}
			}
		}

		public override void BackPage()
		{
			// Back input is ignored while any error popup exists.
			if (GameObject.FindObjectsOfType<AppErrorPopupController>().Length > 0) {
				return;
			}
			// Walks the popup list from the end and closes only the last active popup per press;
			// the page is left only when no popup is active.
			for (int i = RalvizoSingletonMonoBehaviour<PopupManager>.Instance.objListViewingPopup.Count; i > 0; i--) {
				if (RalvizoSingletonMonoBehaviour<PopupManager>.Instance.objListViewingPopup [i - 1].GetComponent<PopupInner> ().isActiveAndEnabled == true) {
					RalvizoSingletonMonoBehaviour<PopupManager>.Instance.objListViewingPopup [i - 1].GetComponent<PopupInner> ().ClosePopup ();
					return;
				}
			}
			SingletonMonoBehaviour<SoundManager>.Instance.Play(Sound.Main.Se_Ui_Decide);
			PageSwitcher.Instance.BackPage();
		}
	}
}
