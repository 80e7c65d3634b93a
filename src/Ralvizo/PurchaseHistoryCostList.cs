/*
 * Shows the coin-spending log in a paged grid, with paging events from PagerUtility and data from
 * PurchaseSpentLogData. Initialize builds the data source with a batch size of three pages and a
 * margin of one page, waits for the first load, draws page one and sets the pager to the total
 * count. Each page change calls refreshList with the pager's start index and count; a null slice
 * means data is still loading, and the redraw is deferred to the next OnPreFetch. Row objects
 * under objGrid are reused, with rows hidden or created to match the number of entries.
 */
using Lorroren.Purchase.Server;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Ralvizo
{
	public class PurchaseHistoryCostList : MonoBehaviour
	{
		public GameObject objGrid;
        public GameObject objNoDataTitle;
		public GameObject objListPrefab;
		public PagerUtility pagerUtility;
		public GameObject objCostListMask;

		private PurchaseSpentLogData purchaseSpentLogData;

		private GameObject objLog;

		/// <summary>
		/// Subscribes to the pager buttons here; Start runs once, so the handlers are added once
		/// per component.
		/// </summary>
		public void Start()
		{
			this.pagerUtility.OnLeftButtonClickedEvent += this.onPagerLeftButtonClicked;
			this.pagerUtility.OnRightButtonClickedEvent += this.onPagerRightButtonClicked;
		}

		public IEnumerator Initialize()
		{
			// The mask covers the list while the first batch loads.
			this.objCostListMask.SetActive(true);
			
			this.objNoDataTitle.SetActive(false);
			
			// Example: 10 rows per page gives batches of 30 and a margin of 10.
			this.purchaseSpentLogData = new PurchaseSpentLogData(this.pagerUtility.GetMaxListNumOnePage() * 3,this.pagerUtility.GetMaxListNumOnePage());
			yield return StartCoroutine(this.purchaseSpentLogData.Initialize());

			this.objCostListMask.SetActive(false);
			this.refreshList(0, this.pagerUtility.GetMaxListNumOnePage());

			this.pagerUtility.SetCurrentPage(1);
			// Page count comes from the data source's Count, not from the entries drawn so far.
			this.pagerUtility.Initialize(this.purchaseSpentLogData.Count,true);
		}

		private void onPagerLeftButtonClicked(int startIndex, int count)
		{
			this.refreshList(startIndex, count);
		}

		private void onPagerRightButtonClicked(int startIndex, int count)
		{
			this.refreshList(startIndex, count);
		}

		private void refreshList(int startIndex, int count)
		{
			// A null result is treated as data still loading.
			var entries = this.purchaseSpentLogData.SpentEntries(startIndex, count);
			if (entries != null)
			{
				this.refreshList(entries);
			}
			else
			{
				// AddOnce runs the retry on the next dispatch only; if the slice is still null
				// then, nothing is redrawn.
				this.purchaseSpentLogData.OnPreFetch.AddOnce(() => {
					entries = this.purchaseSpentLogData.SpentEntries(startIndex, count);
					if (entries != null)
					{
						this.refreshList(entries);
					}
				});
			}
		}

		/// <summary>
		/// Example: 8 rows already exist and 5 entries arrive, so rows 0–4 are filled and shown and
		/// rows 5–7 are hidden; with 12 entries, rows 0–7 are filled and 4 new ones are created.
		/// </summary>
		private void refreshList(Lorroren.Purchase.Server.PurchaseSpentLogRes.Log[] entries)
		{
			int i = 0;

			// Passing true includes inactive rows, so rows hidden by an earlier shorter page are
			// reused.
			var objectLogList = this.objGrid.transform
				.GetComponentsInChildren<PurchaseHistoryListPrefab>(true);
			
			// 既存のリストを再利用
			foreach (var objectLog in objectLogList)
			{
				if (i < entries.Length)
				{
					var log = entries[i];
					
					objectLog.SetUiSpentLog(log, i);
					
					objectLog.gameObject.SetActive(true);
				}
				else
				{
					objectLog.gameObject.SetActive(false);
				}
				++i;
			}
			
			// リストに足りない分を追加
			for (; i < entries.Length; ++i)
			{
				var log = entries[i];
				
				var newObject = GameObject.Instantiate(this.objListPrefab);
				
				// 親を設定する
				newObject.transform.SetParent(this.objGrid.transform, false);
				
				newObject.GetComponent<PurchaseHistoryListPrefab>().SetUiSpentLog(log, i);
				
				newObject.SetActive(true);
			}

            // The no-data title is shown only when the page being drawn has no entries.
            objNoDataTitle.SetActive(entries.Length == 0);
        }
    }
}
