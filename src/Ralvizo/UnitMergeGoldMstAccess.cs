/*
 * Looks up unit merge gold master rows by level. It fetches either one row through a filtered
 * query or all rows as a level-keyed dictionary.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace Ralvizo
{
	public class UnitMergeGoldMstAccess
	{
		//====================================================
		// unitMergeGoldMst.dbからのレコード取得
		//====================================================

		/// <summary>
		/// レベルを指定条件にマスターユニット強化費用の情報を取得する。
		/// </summary>
		public UnitMergeGoldMstRecord GetDataByLevel(int level) {

			Expression<Func<UnitMergeGoldMstRecord, bool>> filter = (w) => w.level == level;
			return AppUtilty.GetData<UnitMergeGoldMstRecord> (this, filter).FirstOrDefault();
		}

		public Dictionary<int,UnitMergeGoldMstRecord> GetAllDataKeyLevel(){
			Dictionary<int, UnitMergeGoldMstRecord> result = new Dictionary<int, UnitMergeGoldMstRecord> ();
			List<UnitMergeGoldMstRecord> list = AppUtilty.GetData<UnitMergeGoldMstRecord> (this, filter: null);
			foreach (var rec in list) {
				// Dictionary.Add throws ArgumentException if two rows share a level, so each level
				// may appear only once in the table.
				result.Add (rec.level, rec);
			}
			return result;
		}
	}
}
