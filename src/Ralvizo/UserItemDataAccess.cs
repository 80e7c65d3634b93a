/*
 * Reads UserItemData records from the local database. The list methods keep only held items, those
 * with itemNum above zero, and GetMergeItemList groups them by the category that their item master
 * record gives.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Lorroren.Common;

namespace Ralvizo
{
	/// <summary>
	/// UserItemDataのLocalDBAccess
	/// </summary>
	public class UserItemDataAccess
	{

		/// <summary>
		/// UserItemDatasを全件取得 
		/// </summary>
		public List<UserItemDataRecord> GetUserItemDataList()
		{
			return this.GetData<UserItemDataRecord>(w => w.itemNum > 0);
		}

		/// <summary>
		/// UserItemIdでUserItemDataを取得
		/// </summary>
		public UserItemDataRecord GetDataByUserItemId(int userItemId)
		{
			// Returns null when no record has this userItemId, and GetDataByItemMstId behaves the
			// same way for itemMstId.
			return this.GetData<UserItemDataRecord>(w => w.userItemId == userItemId).FirstOrDefault();
		}

		/// <summary>
		/// ItemMstIdでUserItemDataを取得
		/// </summary>
		public UserItemDataRecord GetDataByItemMstId(int itemMstId)
		{
			return this.GetData<UserItemDataRecord>(w => w.itemMstId == itemMstId)
				.FirstOrDefault(v => v.itemMstId == itemMstId);
		}

		/// <summary>
		/// ItemMstIdでUserItemDataを取得
		/// </summary>
		public List<UserItemDataRecord> GetDataListByItemMstIds(int[] itemMstIds)
		{
			return this.GetData<UserItemDataRecord>(w => itemMstIds.Contains(w.itemMstId));
		}

		/// <summary>
		/// 全てのカテゴリアイテムを取得する
		/// </summary>
		public Dictionary<CategoryType, List<UserItemDataRecord>> GetMergeItemList(Dictionary<CategoryType, GameObject> categoryList)
		{
			ItemMstAccess itemMstAccess = new ItemMstAccess();
			Dictionary<CategoryType, List<UserItemDataRecord>> mergeItemDataList = new Dictionary<CategoryType, List<UserItemDataRecord>>();
			// Only the dictionary keys are used, and each one gets an empty list first, so every
			// requested category appears in the result even when it has no items.
			foreach (var asset in categoryList)
			{
				mergeItemDataList.Add(asset.Key, new List<UserItemDataRecord>());
			}

			// Items are added in ascending itemMstId order, so each category list is sorted the
			// same way. An item whose master record is missing, or whose category is not among the
			// keys, is dropped.
			GetUserItemDataList().OrderBy(o => o.itemMstId).ToList().ForEach(userItemData =>
			{
				var itemMstRecord = itemMstAccess.GetDataByMstId(userItemData.itemMstId);
				if (itemMstRecord != null && mergeItemDataList.ContainsKey((CategoryType)itemMstRecord.categoryType))
				{
					mergeItemDataList[(CategoryType)itemMstRecord.categoryType].Add(userItemData);
				}
			});

			return mergeItemDataList;
		}

		/// <summary>
		/// 非同期でUserItemDataを全件取得 
		/// </summary>
		public void asyncGetUserItemDataList(Action<List<UserItemDataRecord>> callback)
		{
			this.GetData<UserItemDataRecord>(w => w.itemNum > 0, (List<UserItemDataRecord> recs) =>
			{
				callback(recs);
			}, null);
		}
	}
}
