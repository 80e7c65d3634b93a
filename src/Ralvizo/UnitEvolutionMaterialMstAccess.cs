/*
 * Queries unit evolution material master rows: the whole list, rows by evolutionMaterialListId, or
 * rows by evolutionMaterialItemId. The whole-list and item-id lookups also have asynchronous forms
 * that deliver results through callbacks from AppUtilty.GetData.
 */
using UnityEngine;
using System.Collections.Generic;
using Lorroren.Common;
using System;

namespace Ralvizo
{
	public class UnitEvolutionMaterialMstAccess
	{
		public List<UnitEvolutionMaterialMstRecord> GetAllList()
		{
			return AppUtilty.GetData<UnitEvolutionMaterialMstRecord> (this, null);
		}

		public List<UnitEvolutionMaterialMstRecord> GetDataByListId(int evolutionMaterialListId)
		{
			System.Linq.Expressions.Expression<Func<UnitEvolutionMaterialMstRecord, bool>> ex = w => w.evolutionMaterialListId == evolutionMaterialListId;
			return AppUtilty.GetData(this, ex);
		}

		public List<UnitEvolutionMaterialMstRecord> GetDataByEvolutionMaterialListId(int itemMstId)
		{
			// Filters on evolutionMaterialItemId rather than evolutionMaterialListId, so the
			// argument is matched as an item id.
			System.Linq.Expressions.Expression<Func<UnitEvolutionMaterialMstRecord, bool>> ex = w => w.evolutionMaterialItemId == itemMstId;
			return AppUtilty.GetData(this, ex);
		}

		public void asyncGetAllList(Action<List<UnitEvolutionMaterialMstRecord>> callback)
		{
			Action<List<UnitEvolutionMaterialMstRecord>> sysCallBack = (recs) =>
			{
				callback(recs);
			};

			// A null predicate requests every row, as in GetAllList.
			AppUtilty.GetData(this, null, sysCallBack, null);
		}

		public void asyncGetDataByEvolutionMaterialListId(int itemMstId, Action<UnitEvolutionMaterialMstRecord> callback)
		{
			System.Linq.Expressions.Expression<Func<UnitEvolutionMaterialMstRecord, bool>> ex = w => w.evolutionMaterialItemId == itemMstId;

			Action<List<UnitEvolutionMaterialMstRecord>> sysCallBack = (recs) =>
			{
				// Only the first matching row reaches the callback, and any further matches are
				// dropped.
				callback(recs[0]);
			};

			AppUtilty.GetData(this, ex, sysCallBack, null);
		}
	}
}
