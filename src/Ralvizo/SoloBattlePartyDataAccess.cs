/*
 * Reads solo battle party rows for one user, synchronously for two record types and asynchronously
 * through a callback. It can also write a copy of a fetched row into the local database through
 * LocalDBManager.
 */
using UnityEngine;
using System.Collections.Generic;
using Lorroren.Common;
using System;

namespace Ralvizo
{
	public class SoloBattlePartyDataAccess
	{
		//サーバーからソロバトル編成データを取得
		public List<SoloBattlePartyDataRecord> GetDataByUserId(int userId)
		{
			System.Linq.Expressions.Expression<Func<SoloBattlePartyDataRecord, bool>> ex = w => w.userId == userId;
			return AppUtilty.GetData(this, ex);
		}

		//ローカルからソロバトル編成データを取得
		public List<SoloBattlePartyLocalDataRecord> GetLocalDataByUserId(int userId)
		{
			System.Linq.Expressions.Expression<Func<SoloBattlePartyLocalDataRecord, bool>> ex = w => w.userId == userId;
			return AppUtilty.GetData(this, ex);
		}

		public void asyncGetDataByUserId(int userId, Action<List<SoloBattlePartyDataRecord>> callback)
		{
			System.Linq.Expressions.Expression<Func<SoloBattlePartyDataRecord, bool>> ex = w => w.userId == userId;

			Action<List<SoloBattlePartyDataRecord>> sysCallBack = (recs) =>
			{
				callback(recs);
			};

			// The wrapper only forwards the list, so callback receives exactly what GetData
			// delivers. The fourth argument is passed as null.
			AppUtilty.GetData(this, ex, sysCallBack, null);
		}

		public void CopyDataFromLocal(SoloBattlePartyDataRecord record)
		{
			// Every field of the given record, including its id and both timestamps, is copied
			// into a new local record before the insert. As a result, the local row keeps the
			// source row's id.
			SoloBattlePartyLocalDataRecord localdata = new SoloBattlePartyLocalDataRecord();
			localdata.soloBattlePartyDataId = record.soloBattlePartyDataId;
			localdata.userId = record.userId;
			localdata.partyNo = record.partyNo;
			localdata.slotNo = record.slotNo;
			localdata.userUnitDataId = record.userUnitDataId;
			localdata.createdTime = record.createdTime;
			localdata.updatedTime = record.updatedTime;

			SingletonMonoBehaviour<LocalDBManager>.Instance.LocalInsertData<SoloBattlePartyLocalDataRecord>(localdata);
		}
	}
}
