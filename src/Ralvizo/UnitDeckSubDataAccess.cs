/*
 * Queries deck sub rows whose userId equals AppUtilty.UserId. It returns all of them, those under
 * one main deck id, or the single row with a given subNo under that main deck.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using Lorroren.Common;
using System;

namespace Ralvizo
{
	public class UnitDeckSubDataAccess
	{
		public List<UnitDeckSubDataRecord> GetUnitDeckSubDataByMainId(long unitDeckMainDataId)
		{
			System.Linq.Expressions.Expression<Func<UnitDeckSubDataRecord, bool>> ex = w=> w.unitDeckMainDataId == unitDeckMainDataId && w.userId == AppUtilty.UserId;
			return AppUtilty.GetData(this, ex);
		}

		public UnitDeckSubDataRecord GetUnitDeckSubDataBySubNo(long unitDeckMainDataId, int subNo)
		{
			System.Linq.Expressions.Expression<Func<UnitDeckSubDataRecord, bool>> ex = w => w.subNo == subNo && w.unitDeckMainDataId == unitDeckMainDataId && w.userId == AppUtilty.UserId;
			// Returns the first match, or the default when the main deck has no row for that
			// subNo.
			return AppUtilty.GetData(this, ex).FirstOrDefault();
		}

		public List<UnitDeckSubDataRecord> GetUnitDeckSubDataByUserId()
		{
			System.Linq.Expressions.Expression<Func<UnitDeckSubDataRecord, bool>> ex = w => w.userId == AppUtilty.UserId;
			return AppUtilty.GetData(this, ex);
		}

	}
}
