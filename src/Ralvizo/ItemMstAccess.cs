/*
 * Looks up item master records by id, by id set, by category or in full. The callback variants
 * pass results to a caller-supplied Action through GetData's callback overload instead of
 * returning them. Single-id lookups yield null when nothing matches.
 */
namespace Ralvizo {
	using UnityEngine;
	using System.Collections.Generic;
	using System.Linq;
	using System;
	using System.Data;

	public class ItemMstAccess {

		public ItemMstAccess() {
		}

		/// <summary>
		/// アイテムマスタを全件取得する
		/// </summary>
		public List<ItemMstRecord> GetAllList(){
			return AppUtilty.GetData<ItemMstRecord>(this);
		}

		/// <summary>
		/// 指定されたmstIdのアイテム定義のレコードを取得する
		/// </summary>
		public ItemMstRecord GetDataByMstId(int mstId) {
			System.Linq.Expressions.Expression<Func<ItemMstRecord, bool>> exp = (w => w.itemMstId == mstId);
			ItemMstRecord item = AppUtilty.GetData<ItemMstRecord>(this, exp).FirstOrDefault();
			
			if(item == null)
			{
				// Logs the missing id, for example "Can not find item mstId = 42!", before
				// returning null.
				Debug.LogWarning(string.Format("Can not find item mstId = {0}!", mstId));
				return null;
			}
			return item;	
		}
		
		/// <summary>
		/// 指定されたmstId群の複数アイテム定義のレコード群を取得する
		/// </summary>
		public List<ItemMstRecord> GetDataListByMstIds(int[] mstIds) {
			// Keeps rows whose id appears in the array, so {3, 7} returns the rows for 3 and 7.
			// Each row is tested once, so repeated ids add no extra rows, and the order follows
			// GetData, not the array.
			System.Linq.Expressions.Expression<Func<ItemMstRecord, bool>> exp = (w => mstIds.Contains(w.itemMstId));
			return AppUtilty.GetData<ItemMstRecord>(this, exp).ToList();
		}

		/// <summary>
		/// ItemMst抽出
		/// </summary>
		public void asyncGetAllList(System.Action<List<ItemMstRecord>> callback){
			// Forwards the list to the caller unchanged.
			Action<List<ItemMstRecord>> ac = (recs) =>
				{
					callback(recs);
				};

			// Null is passed as the filter, and the records reach the caller only through ac.
			AppUtilty.GetData<ItemMstRecord>(this,null,ac);
		}
		
		/// <summary>
		/// ItemMst抽出
		/// 指定されたmstIdのアイテム定義のレコードを取得する
		/// </summary>
		public void asyncGetDataByMstId(int mstId, System.Action<ItemMstRecord> callback) {
			System.Linq.Expressions.Expression<Func<ItemMstRecord, bool>> exp = (w => w.itemMstId == mstId);
			Action<List<ItemMstRecord>> ac = (recs) =>
				{
					// Narrows the list to its first record or null; unlike GetDataByMstId, no
					// warning is logged.
					callback(recs.FirstOrDefault());
				};
			AppUtilty.GetData<ItemMstRecord>(this, exp,ac);
		}

		/// <summary>
		/// 指定されたcategoryTypeのアイテムのレコード群を取得する
		/// </summary>
		public List<ItemMstRecord> GetDataListByCategoryType(ItemCategoryType categoryType) {
			// The enum is cast to int because the record stores categoryType as int.
			System.Linq.Expressions.Expression<Func<ItemMstRecord, bool>> exp = (w => w.categoryType == (int)categoryType);
			return AppUtilty.GetData<ItemMstRecord>(this, exp);
		}
	}
}
