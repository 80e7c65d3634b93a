/*
 * Reads unit master rows, either straight from AppUtilty.GetData or, for single-id lookups, from
 * the shared list UnitDataCacheEntity.unitMstList. Lookups by an id list read the whole table
 * again and filter it in memory. The two async methods pass AppUtilty.GetData a callback and no
 * error handler.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace Ralvizo
{
	public class UnitMstAccess
	{
		private const int RARITY5 = 50;

		//====================================================
		// unitMst.dbからのレコード取得
		//====================================================

		/// <summary>
		/// マスターユニット情報を全て取得する。
		/// </summary>
		public List<UnitMstRecord> GetAllList() {
			return AppUtilty.GetData<UnitMstRecord> (this, filter: null);
		}

		/// <summary>
		/// CheckCacheReset runs before the null or empty test, so any reset it makes is refilled on
		/// this same call. An empty table leaves the list empty, so the table is re-read on every
		/// call.
		/// </summary>
		public UnitMstRecord GetDataByUnitMstId(int unitMstId) {

			// デバッグ編成か行動が終わったかをチェック
			UnitDataCacheEntity.CheckCacheReset ();
			// マスターデータ無しか取得用配列が0の場合
			if (null == UnitDataCacheEntity.unitMstList || UnitDataCacheEntity.unitMstList.Count == 0){
				// マスターデータ取得
				UnitDataCacheEntity.unitMstList = GetAllList();
			}

			// Scans the cached list in order and returns null for an unknown id.
			return UnitDataCacheEntity.unitMstList.Where(w => w.unitMstId == unitMstId).FirstOrDefault();
		}

		/// <summary>
		/// UnitUniqueIdを指定条件にマスターユニット情報を取得する。
		/// </summary>
		public List<UnitMstRecord> GetDataByUnitUniqueId(int unitUniqueId) {

			Expression<Func<UnitMstRecord, bool>> filter = (w) => w.unitUniqueId == unitUniqueId;
			return AppUtilty.GetData<UnitMstRecord> (this, filter);
		}

		/// <summary>
		/// The ★5 (rarity 50) unit masters of the given evolution rows' unitMstId.
		/// </summary>
		public List<UnitMstRecord> GetDataByUnitMstId(List<UnitEvolutionMstRecord> unitEvolutionList) {
			// The HashSet collapses duplicate ids: evolution rows with ids 7, 7 and 9 keep 7 and
			// 9. Only rows with rarity 50 survive the filter.
			HashSet<int> ids = new HashSet<int> (unitEvolutionList.Select (e => e.unitMstId));
			return GetAllList ().Where (w => ids.Contains (w.unitMstId) && w.rarity == RARITY5).ToList ();
		}

		/// <summary>
		/// Same as GetDataByUnitMstId.
		/// </summary>
		public UnitMstRecord GetUnitId(int unitMstId) {
			return GetDataByUnitMstId (unitMstId);
		}

		public List<UnitMstRecord> GetUnitData(int[] unitMstIds) {
			return GetDataByUnitMstIds (unitMstIds);
		}

		/// <summary>
		/// One record per known id, in table order; unknown ids are skipped.
		/// </summary>
		public List<UnitMstRecord> GetDataByUnitMstIds(IEnumerable<int> unitMstIds) {
			HashSet<int> ids = new HashSet<int> (unitMstIds);
			// Output follows table order, not the order of unitMstIds: asking for 9 then 7 returns
			// 7 first if the table lists 7 first.
			return GetAllList ().Where (w => ids.Contains (w.unitMstId)).ToList ();
		}

        public Dictionary<int, UnitMstRecord> GetAllDataKeyUnitMstId() {
			List<UnitMstRecord> data = GetAllList ();
            return data.ToDictionary(r => r.unitMstId);
        }

		//====================================================
		// 非同期処理用unitMst.dbからレコード取得
		//====================================================
		public void asyncGetAllList(Action<List<UnitMstRecord>> callback) {
			Action<List<UnitMstRecord>> resultCallback = (List<UnitMstRecord> recs) => {
				callback(recs);
			};
			AppUtilty.GetData<UnitMstRecord> (this, (Expression<Func<UnitMstRecord, bool>>)null, resultCallback, onError: null);
		}

		public void asyncGetDataByUnitMstId(int unitMstId, Action<UnitMstRecord> callback) {

			Expression<Func<UnitMstRecord, bool>> filter = (w) => w.unitMstId == unitMstId;
			Action<List<UnitMstRecord>> resultCallback = (List<UnitMstRecord> recs) => {
				// recs[0] throws ArgumentOutOfRangeException inside the callback when no row
				// matches the id.
				callback(recs[0]);
			};

			AppUtilty.GetData<UnitMstRecord> (this, filter, resultCallback, onError: null);

		}
	}

}
