/*
 * Queries deck main rows belonging to the current user, where userId equals AppUtilty.UserId. It
 * returns all of them, or one row found by data id or by deck number.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using Lorroren.Common;
using System;

namespace Ralvizo
{
	public class UnitDeckMainDataAccess
	{
		public List<UnitDeckMainDataRecord> GetUnitDeckMainDataByUserId()
		{
			// AppUtilty.UserId is part of the expression tree, so its value at the time GetData
			// evaluates the query is used.
			System.Linq.Expressions.Expression<Func<UnitDeckMainDataRecord, bool>> ex = w=> w.userId == AppUtilty.UserId;
			return AppUtilty.GetData(this, ex);
		}

		public UnitDeckMainDataRecord GetUnitDeckMainDataByDataId(int unitDeckMainDataId)
		{
			System.Linq.Expressions.Expression<Func<UnitDeckMainDataRecord, bool>> ex = w=> w.unitDeckMainDataId == unitDeckMainDataId && w.userId == AppUtilty.UserId;
			return AppUtilty.GetData(this, ex).FirstOrDefault();
		}

		public UnitDeckMainDataRecord GetMainUnitData()
		{
			System.Linq.Expressions.Expression<Func<UnitDeckMainDataRecord, bool>> ex = w=> w.userId == AppUtilty.UserId && w.deckNo == 1;
			// Runs the same query as GetUnitDeckMainDataByDeckNo with deckNo 1.
			return AppUtilty.GetData(this, ex).FirstOrDefault();
		}

		public UnitDeckMainDataRecord GetUnitDeckMainDataByDeckNo(int deckNo)
		{
			System.Linq.Expressions.Expression<Func<UnitDeckMainDataRecord, bool>> ex = w=> w.userId == AppUtilty.UserId && w.deckNo == deckNo;
			return AppUtilty.GetData(this, ex).FirstOrDefault();
		}

	}
}
