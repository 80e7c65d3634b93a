/*
 * Looks up PrizeExchangeMst records that are open at AppUtilty.Now. A record is open when its
 * startTime is at or before now and its endTime is at or after now, and a default DateTime endTime
 * counts as having no end.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using UnityEngine;
using Lorroren.Common;

namespace Ralvizo
{
	/// <summary>
	/// PrizeExchangeMstData情報のLocalDBAccess
	/// </summary>
	public class PrizeExchangeMstAccess
	{
		/// <summary>
		/// 特定のPrizeExchangeMstDataを取得
		/// </summary>
		public PrizeExchangeMstRecord GetPrizeExchangeMst(int mstId)
		{
			DateTime now = AppUtilty.Now;
			return this.GetData<PrizeExchangeMstRecord>(w =>
				w.prizeExchangeMstId == mstId &&
				w.startTime <= now &&
				(now <= w.endTime || w.endTime == default(DateTime))
				).FirstOrDefault(v => v.prizeExchangeMstId == mstId);
		}

		/// <summary>
		/// 指定したインスタンスデータ郡を取得
		/// </summary>
		public List<PrizeExchangeMstRecord> GetPrizeExchangeMstList(int[] mstIds = null)
		{
			DateTime now = AppUtilty.Now;
			Expression<Func<PrizeExchangeMstRecord, bool>> filter = null;
			if (mstIds != null)
			{
				// A null mstIds leaves the filter null, so no id condition is applied, and the
				// period check is then done in memory on the fetched list.
				filter = w => mstIds.Contains(w.prizeExchangeMstId);
			}
			var records = this.GetData<PrizeExchangeMstRecord>(filter);

			var returnList = records.Where(d => d.startTime <= now && (now <= d.endTime || d.endTime == default(DateTime))).ToList();
			return returnList;
		}
	}
}
