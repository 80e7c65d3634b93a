/*
 * Returns the voice set rows of one voice group sorted by order descending, so rows with order 3,
 * 1 and 2 come back as 3, 2, 1.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace Ralvizo
{
	public class UnitVoiceSetMstAccess
	{

		//====================================================
		// unitVoiceSetMst.dbからのレコード取得
		//====================================================

		/// <summary>
		/// 指定したマスターボイス設定IDのマスターボイス情報を取得する。
		/// </summary>
		public List<UnitVoiceSetMstRecord> GetDataByUnitVoiceGroupId(int unitVoiceGroupId) {
			Expression<Func<UnitVoiceSetMstRecord, bool>> filter = (w) => w.unitVoiceGroupId == unitVoiceGroupId;
			return AppUtilty.GetData<UnitVoiceSetMstRecord> (this, filter).OrderByDescending(o => o.order).ToList();
		}
	}
}
