/*
 * Shows the coin-gain purchase log in a paged grid driven by PagerUtility and fed by
 * PurchaseGetLogData. Initialize creates the data source with batches of three pages and a margin
 * of one page, waits for the first load, draws page one and sets up the pager from the server's
 * total count. Page changes redraw through refreshList; when GetEntries returns null, the redraw
 * waits for one OnPreFetch dispatch. The data source is exposed so the history page can read the
 * coin totals for its confirmation popup.
 */
using Lorroren.Purchase.Server;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Ralvizo
{
	public class PurchaseHistoryGetList : MonoBehaviour
	{
		public GameObject objGrid;
        public GameObject objNoDataTitle;
        public GameObject objListPrefab;
		public PagerUtility pagerUtility;
		public GameObject objCostListMask;
		private PurchaseGetLogData purchaseGetLogData;

		private GameObject objLog;

		/// <summary>
		/// Null until Initialize has run; PurchaseHistoryController reads Total through this.
		/// </summary>
		public PurchaseGetLogData PurchaseGetLogData
		{
			get
			{
				return this.purchaseGetLogData;
			}
		}

		/// <summary>
		/// Hooks both pager buttons to the same redraw, because the pager supplies the start index
		/// and count for either direction.
		/// </summary>
		public void Start()
		{
			this.pagerUtility.OnLeftButtonClickedEvent += this.onPagerLeftButtonClicked;
			this.pagerUtility.OnRightButtonClickedEvent += this.onPagerRightButtonClicked;
		}

		public IEnumerator Initialize()
		{
			this.objCostListMask.SetActive(true);
			// Fetch size is three pages of rows and the margin is one page, so the next batch is
			// requested one page before the cache runs out.
			this.purchaseGetLogData = new PurchaseGetLogData(this.pagerUtility.GetMaxListNumOnePage() * 3,this.pagerUtility.GetMaxListNumOnePage());
			yield return StartCoroutine(this.purchaseGetLogData.Initialize());

			// The mask is hidden once loading has finished.
			this.objCostListMask.SetActive(false);
			// Draws the first page directly from the cache that Initialize filled.
			this.refreshList(0, this.pagerUtility.GetMaxListNumOnePage());

			this.pagerUtility.SetCurrentPage(1);
			this.pagerUtility.Initialize(this.purchaseGetLogData.Count,true);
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
			// Null means the range lies beyond the cache while a fetch is running.
			var entries = this.purchaseGetLogData.GetEntries(startIndex, count);
			if (entries != null)
			{
				this.refreshList(entries);
			}
			else
			{
				// One-shot retry after the next fetch; a second null result leaves the current
				// rows displayed.
				this.purchaseGetLogData.OnPreFetch.AddOnce(() => {
					entries = this.purchaseGetLogData.GetEntries(startIndex, count);
					if (entries != null)
					{
						this.refreshList(entries);
					}
				});
			}
		}

		/// <summary>
		/// Reuses existing rows, then creates rows for any entries left over; the index i passed to
		/// each row staggers its entry animation.
		/// </summary>
		private void refreshList(Lorroren.Purchase.Server.PurchaseGainLogRes.Log[] entries)
		{
			int i = 0;

			// true includes inactive children, so rows hidden on a shorter page are found again.
			var objectLogList = this.objGrid.transform
				.GetComponentsInChildren<PurchaseHistoryListPrefab>(true);
			
			// 既存のリストを再利用
			foreach (var objectLog in objectLogList)
			{
				if (i < entries.Length)
				{
					var log = entries[i];

					objectLog.SetUiGetLog(log, i);
					
					objectLog.gameObject.SetActive(true);
				}
				else
				{
					// Rows beyond the entry count are hidden rather than destroyed, so they can be
					// reused on the next page.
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
				
				newObject.GetComponent<PurchaseHistoryListPrefab>().SetUiGetLog(log, i);
				
				newObject.SetActive(true);
			}

            // The no-data title is tied to the current page being empty, not to the total count.
            objNoDataTitle.SetActive(entries.Length == 0);
        }
    }
}
