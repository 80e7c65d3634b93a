/*
 * Queries and deletes PresentData records in the local database. Every read except the id lookup
 * and the id-range delete keeps only records with num above zero. Listings order them by
 * presentDataId descending, so the newest present comes first, and the pager and take-per-page
 * methods share that order. Deletes go through LocalDBManager.Instance, for a single id, for an id
 * list or for the whole table.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Lorroren.Common;

namespace Ralvizo
{
	/// <summary>
	/// PresentDataテーブルのLocalDBアクセスクラス
	/// </summary>
	public class PresentDataAccess
	{

		/// <summary>
		/// PresentDataIdでPresentDataを取得
		/// </summary>
		public PresentDataRecord GetPresentDataByPresentDataId(long presentDataId)
		{
			// Indexing [0] throws ArgumentOutOfRangeException when no record has this id.
			return this.GetData<PresentDataRecord>(w => w.presentDataId == presentDataId)[0];
		}

		/// <summary>
		/// 表示対象のプレゼントデータを全て取得
		/// </summary>
		public List<PresentDataRecord> GetPresentDataOrderByPresentDataId()
		{
			return this.GetData<PresentDataRecord>(w => w.num > 0).OrderByDescending(o => o.presentDataId).ToList();
		}

		/// <summary>
		/// プレゼントデータリストから表示数分だけ取得
		/// </summary>
		public IEnumerable<PresentDataRecord> GetPresentDataListTakePerPage(int perPageNum)
		{
			return this.GetData<PresentDataRecord>(w => w.num > 0).OrderByDescending(o => o.presentDataId).Take(perPageNum);
		}

		/// <summary>
		/// PresentData件数を取得
		/// </summary>
		public int GetPresentDataListCount()
		{
			return this.GetData<PresentDataRecord>(w => w.num > 0).Count;
		}
		/// <summary>
		/// 最新のPresentDataを取得
		/// </summary>
		public PresentDataRecord GetLatestPresentData()
		{
			// Returns null when no present has num above zero.
			return this.GetData<PresentDataRecord>(w => w.num > 0).OrderByDescending(o => o.presentDataId).FirstOrDefault();
		}

		/// <summary>
		/// プレゼントデータリスト(ページャー用)
		/// </summary>
		public IEnumerable<PresentDataRecord> GetPresentDataListPager(bool isPrevPage, int pageNum, int perPageNum)
		{
			// skipNum counts the pages to skip. With pageNum 3 and perPageNum 10, going back gives
			// skipNum 1 and records 11–20, while going forward gives skipNum 3 and records 31–40.
			// With pageNum 1 and isPrevPage, skipNum is -1, and Skip with a negative count skips
			// nothing.
			int skipNum;
			if (isPrevPage)
			{
				skipNum = (pageNum - 2);
			}
			else
			{
				skipNum = (pageNum);
			}

			return this.GetData<PresentDataRecord>(w => w.num > 0).OrderByDescending(o => o.presentDataId)
					.Skip(skipNum * perPageNum).Take(perPageNum);
		}

		/// <summary>
		/// 非同期でPresentDataを全件取得 
		/// </summary>
		public void AsyncGetPresentDataList(Action<List<PresentDataRecord>> callback)
		{
			this.GetData<PresentDataRecord>(w => w.num > 0, (List<PresentDataRecord> recs) =>
			{
				callback(recs);
			}, null);
		}

		/// <summary>
		/// プレゼントデータを削除
		/// </summary>
		public void DeletePresentDataByPresentDataId(long deletePresentDataId)
		{
			LocalDBManager.Instance.Delete<PresentDataRecord>(deletePresentDataId);
		}

		/// <summary>
		/// プレゼントデータを削除
		/// </summary>
		public void DeletePresentDataByPresentDataIdList(System.Object[] deletePresentDataIdList)
		{
			LocalDBManager.Instance.DeleteList<PresentDataRecord>(deletePresentDataIdList);
		}

		/// <summary>
		/// 全てのプレゼントデータを削除
		/// </summary>
		public void DeleteAllPresentData()
		{
			LocalDBManager.Instance.DeleteAll<PresentDataRecord>();
		}

		/// <summary>
		/// OldestPresentId未満のデータを削除
		/// </summary>
		public void DeletePresentDataByOldestPresentDataId(long oldestPresentDataId)
		{
			// Ids below oldestPresentDataId are gathered into an object array, which is the form
			// DeleteList takes, and the call is skipped when nothing matches.
			var records = this.GetData<PresentDataRecord>(w => w.presentDataId < oldestPresentDataId);
			ArrayList arry = new ArrayList();
			foreach (PresentDataRecord rec in records)
			{
				arry.Add(rec.presentDataId);
			}
			if (arry.Count > 0)
			{
				LocalDBManager.Instance.DeleteList<PresentDataRecord>((System.Object[])arry.ToArray(typeof(System.Object)));
			}
		}
	}
}
