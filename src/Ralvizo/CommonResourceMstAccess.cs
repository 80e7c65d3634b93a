/*
 * Reads the resource master table, either in full or one row by resourceMstId.
 */
namespace Ralvizo {
	using System.Collections.Generic;
	using System.Linq;
	using System;
	using System.Data;

	public class CommonResourceMstAccess {

		public CommonResourceMstAccess() {
		}

		/// <summary>
		/// 交易所リソース定義を全件取得する
		/// </summary>
		public List<CommonResourceMstRecord> GetAllList(){
			return AppUtilty.GetData<CommonResourceMstRecord>(this);
		}

		/// <summary>
		/// 指定されたmstIdの交易所リソース定義のレコードを取得する
		/// </summary>
		public CommonResourceMstRecord GetDataByResourceMstId(int id) {
			System.Linq.Expressions.Expression<Func<CommonResourceMstRecord, bool>> exp = (w => w.resourceMstId == id);
			// Returns the first row with that id, or null when none matches.
			return AppUtilty.GetData<CommonResourceMstRecord>(this, exp).FirstOrDefault();
		}
	}
}
