/*
 * Fetches UserPrizeExchangeData records by prizeExchangeMstId, either as one record, which is null
 * when none matches, or as a list for several ids.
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
	/// UserPrizeExchangeData情報のLocalDBAccess
	/// </summary>
	public class UserPrizeExchangeDataAccess
	{
		/// <summary>
		/// 特定のUserPrizeExchangeDataを取得
		/// </summary>
		public UserPrizeExchangeDataRecord GetUserPrizeExchangeData(int prizeExchangeMstId)
		{
			return this.GetData<UserPrizeExchangeDataRecord>(
				w => w.prizeExchangeMstId == prizeExchangeMstId).FirstOrDefault(v => v.prizeExchangeMstId == prizeExchangeMstId
			);
		}
		/// <summary>
		/// 指定したインスタンスデータ郡を取得
		/// </summary>
		public List<UserPrizeExchangeDataRecord> GetUserPrizeExchangeDataList(int[] prizeExchangeMstIds)
		{
			Expression<Func<UserPrizeExchangeDataRecord, bool>> filter = null;
			// A null id array leaves the filter null, so no id condition is applied, while an
			// empty array matches no record.
			if (prizeExchangeMstIds != null)
			{
				filter = w => prizeExchangeMstIds.Contains(w.prizeExchangeMstId);
			}
			return this.GetData<UserPrizeExchangeDataRecord>(filter);
		}
	}
}
