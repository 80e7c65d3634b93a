/*
 * Queries unit evolution master rows in full, by unitMstId, or by evolution material list id
 * limited to rebirth evolution rows. Async variants hand their results to callbacks.
 * GetDataByUnitEvolutionMst links the material table to this one: it gathers the list ids from
 * material rows and keeps the rebirth rows that reference any of those ids.
 */
using UnityEngine;
using System.Collections.Generic;
using Lorroren.Common;
using System;

namespace Ralvizo
{
	public class UnitEvolutionMstAccess
	{
		private const int EVOLUTION_TYPE_EVOLUTION = 0;
		private const int EVOLUTION_TYPE_DISILLUSION = 1;
		private const int EVOLUTION_TYPE_REBIRTH_EVOLUTION = 2;

		public List<UnitEvolutionMstRecord> GetAllList()
		{
			return AppUtilty.GetData<UnitEvolutionMstRecord> (this, null);

		}

		public List<UnitEvolutionMstRecord> GetDataByUnitMstId(int unitMstId){
			System.Linq.Expressions.Expression<Func<UnitEvolutionMstRecord, bool>> ex =
					w => w.unitMstId == unitMstId;

			return AppUtilty.GetData (this, ex);
		}

		/// <summary>
		/// Rebirth evolution rows whose evolutionMaterialListId is one of the given materials'.
		/// </summary>
		public List<UnitEvolutionMstRecord> GetDataByUnitEvolutionMst(List<UnitEvolutionMaterialMstRecord> materialList){
			// The set removes repeated list ids before the whole table is loaded and filtered in
			// memory. For example, materials with list ids 10, 10 and 12 give {10, 12}, and only
			// rebirth rows with id 10 or 12 pass.
			HashSet<int> listIds = new HashSet<int> ();
			materialList.ForEach (m => listIds.Add (m.evolutionMaterialListId));
			return GetAllList ().FindAll (w => listIds.Contains (w.evolutionMaterialListId) && w.evolutionType == EVOLUTION_TYPE_REBIRTH_EVOLUTION);
		}

		public void asyncGetAllList(Action<List<UnitEvolutionMstRecord>> callback) {
			Action<List<UnitEvolutionMstRecord>> sysCallBack = (recs) =>
			{
				callback(recs);
			};

			AppUtilty.GetData (this, null,sysCallBack, null);
		}

		/// <summary>
		/// The argument is matched against evolutionMaterialListId together with the rebirth type.
		/// Only the first match is passed to the callback.
		/// </summary>
		public void asyncGetDataByUnitMstId(int evolutionMaterialListId, Action<UnitEvolutionMstRecord> callback) {
			System.Linq.Expressions.Expression<Func<UnitEvolutionMstRecord, bool>> ex =
					w => w.evolutionMaterialListId == evolutionMaterialListId && w.evolutionType == EVOLUTION_TYPE_REBIRTH_EVOLUTION;

			Action<List<UnitEvolutionMstRecord>> sysCallBack = (recs) =>
			{
				callback(recs[0]);
			};

			AppUtilty.GetData (this, ex, sysCallBack, null);
		}
	}
}
