/*
 * Reads and deletes NoticeMst records in the local database, using GetData for queries and
 * LocalDBManager.Instance for deletes by noticeMstId.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Lorroren.Common;

namespace Ralvizo
{
	/// <summary>
	/// NoticeMstのLocalDBAccess
	/// </summary>
	public class NoticeMstAccess
	{

		/// <summary>
		/// NoticeMstを全件取得 
		/// </summary>
		public List<NoticeMstRecord> GetAllNoticeMst()
		{
			return this.GetData<NoticeMstRecord>(null);
		}

		/// <summary>
		/// NoticeMstをNoticeMstIdで削除
		/// </summary>
		public void DeleteNoticeMstByNoticeMstId(int noticeMstId)
		{
			LocalDBManager.Instance.Delete<NoticeMstRecord>(noticeMstId);
		}

		/// <summary>
		/// 期間外のNoticeMstを削除
		/// </summary>
		public void DeleteNoticeMstOutOfTime(DateTime nowForServer)
		{
			// A notice is out of period when it has not started yet or has already ended, so a
			// record whose startDate or endDate equals nowForServer is kept.
			var noticeMstRecordList = this.GetData<NoticeMstRecord>(w => w.startDate > nowForServer || nowForServer > w.endDate);
			foreach (NoticeMstRecord record in noticeMstRecordList)
			{
				LocalDBManager.Instance.Delete<NoticeMstRecord>(record.noticeMstId);
			}
		}

		/// <summary>
		/// NoticeMstをNoticeMstIdで取得
		/// </summary>
		public NoticeMstRecord GetNoticeMstByNoticeMstId(int noticeMstId)
		{
			// Indexing [0] throws ArgumentOutOfRangeException when no record has this id, so
			// callers must pass an existing id.
			return this.GetData<NoticeMstRecord>(w => w.noticeMstId == noticeMstId)[0];
		}
	}
}
