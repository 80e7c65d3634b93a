/*
 * Fetches unit voice master rows for a set of ids. The filter passes the id array and each row's
 * unitVoiceMstId to Extensions.Contains.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace Ralvizo
{
	public class UnitVoiceMstAccess
	{
		
		//====================================================
		// unitVoiceMst.dbからのレコード取得
		//====================================================

		/// <summary>
		/// 指定したマスターボイスIDのマスターボイス情報を取得する。
		/// </summary>
		public List<UnitVoiceMstRecord> GetDataListByUnitVoiceMstIds(int[] unitVoiceMstId) {
			Expression<Func<UnitVoiceMstRecord, bool>> filter = (w) => Extensions.Contains(unitVoiceMstId, w.unitVoiceMstId);
			return AppUtilty.GetData<UnitVoiceMstRecord> (this, filter);
		}
	}
}
