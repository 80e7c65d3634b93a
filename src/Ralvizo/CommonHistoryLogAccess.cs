/*
 * Reads and prunes common history log records around one cutoff time. Retrieval keeps entries
 * created at or after the cutoff, and deletion removes those created before it. The two predicates
 * therefore split the table with no overlap. Each deletion goes through the LocalDBManager
 * singleton by logId.
 */
namespace Ralvizo
{
	using UnityEngine;
	using System.Collections.Generic;
	using System;
	using System.Data;

	public class CommonHistoryLogAccess
	{
		public CommonHistoryLogAccess()
		{
		}

		/// <summary>
		/// 期間内のログを取得する
		/// </summary>
		public List<CommonHistoryLogRecord> GetCommonHistoryLogForPeriod(DateTime sevenDaysAgo)
		{
			// Because >= is inclusive, a record created exactly at the cutoff is returned here and
			// spared by the delete below.
			System.Linq.Expressions.Expression<Func<CommonHistoryLogRecord, bool>> exp = (w => w.createdTime >= sevenDaysAgo);
			return AppUtilty.GetData<CommonHistoryLogRecord>(this, exp);
		}
		
		/// <summary>
		/// 期間を過ぎた交易ログを削除する
		/// </summary>
		public void DeleteCommonHistoryLogMstForPeriod(DateTime sevenDaysAgo)
		{
			System.Linq.Expressions.Expression<Func<CommonHistoryLogRecord, bool>> exp = (w => w.createdTime < sevenDaysAgo);
			
			// The matching records reach the callback, which deletes them one at a time by logId.
			AppUtilty.GetData<CommonHistoryLogRecord>(this, exp, (recs) => 
			{
				foreach(CommonHistoryLogRecord rec in recs)
				{
					Lorroren.Common.SingletonMonoBehaviour<LocalDBManager>.Instance.Delete<CommonHistoryLogRecord>(rec.logId);
				}
			});
		}
	}
}
