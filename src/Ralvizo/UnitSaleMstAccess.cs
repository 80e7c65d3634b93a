/*
 * Reads unit sale master rows, either all at once, keyed by rarity, or the single row for one
 * rarity.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace Ralvizo
{
	public class UnitSaleMstAccess
	{
		//====================================================
		// unitSaleMst.dbからのレコード取得
		//====================================================

		/// <summary>
		/// マスターユニット売却情報を全て取得する。
		/// </summary>
		public List<UnitSaleMstRecord> GetAllList() {
			return AppUtilty.GetData<UnitSaleMstRecord> (this, filter: null);
		}

		/// <summary>
		/// Does its own unfiltered read rather than calling GetAllList, then keys each row by
		/// rarity.
		/// </summary>
		public Dictionary<int,UnitSaleMstRecord> GetAllDataKeyRarity() {
			Dictionary<int, UnitSaleMstRecord> result = new Dictionary<int, UnitSaleMstRecord> ();
			List<UnitSaleMstRecord> list = AppUtilty.GetData<UnitSaleMstRecord> (this, filter: null);
			foreach (var rec in list) {
				// Add throws ArgumentException on a repeated rarity.
				result.Add (rec.rarity, rec);
			}
			return result;
		}

		/// <summary>
		/// 指定したレアリティに指定した売却ゴールドを取得する
		/// </summary>
		public UnitSaleMstRecord GetSaleDataByRarity(int rarity) {
			Expression<Func<UnitSaleMstRecord, bool>> filter = (w) => w.rarity == rarity;
			var data = AppUtilty.GetData<UnitSaleMstRecord> (this, filter);
			// Indexes the first match directly, so a rarity with no row throws
			// ArgumentOutOfRangeException rather than returning null.
			return data [0];
		}
	}
}
