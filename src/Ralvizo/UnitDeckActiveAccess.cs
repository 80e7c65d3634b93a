/*
 * Returns the active deck row, keyed by unitDeckActiveId 1, from local storage. If
 * CheckUnitDeckActiveTable finds no cache file, GetUnitDeckData first calls
 * UpdateUnitDeckActiveData with deck 1. That call writes a row only when deck 1 exists for the
 * current user and has a unit set.
 */
using UnityEngine;
using System.Linq;
using Lorroren.Common;
using System;
using System.IO;

namespace Ralvizo
{
	public class UnitDeckActiveAccess
	{
		public UnitDeckActiveRecord GetUnitDeckData()
		{
			System.Linq.Expressions.ParameterExpression p = System.Linq.Expressions.Expression.Parameter(typeof(UnitDeckActiveRecord), "w");

			if (!CheckUnitDeckActiveTable ()) {
				UpdateUnitDeckActiveData (1);
			}

			// Builds the same predicate as w => w.unitDeckActiveId == 1 by hand, reaching the
			// property through its getter method.
			System.Linq.Expressions.Expression<Func<UnitDeckActiveRecord, bool>> ex =
				System.Linq.Expressions.Expression.Lambda<Func<UnitDeckActiveRecord, bool>>(
					System.Linq.Expressions.Expression.Equal
					(
						System.Linq.Expressions.Expression.Property(p,
							typeof(UnitDeckActiveRecord).GetMethod("get_unitDeckActiveId")),
						System.Linq.Expressions.Expression.Constant(1)
					), new System.Linq.Expressions.ParameterExpression[] { p }
				);

			// Returns the default when seeding skipped the insert and no row exists.
			return AppUtilty.GetData (this, ex).FirstOrDefault ();
		}

		public void UpdateUnitDeckActiveData(int deckNo)
		{
			UnitDeckMainDataAccess unitDeckMainDataAccess = new UnitDeckMainDataAccess();
			UnitDeckMainDataRecord deckMainRecord = unitDeckMainDataAccess.GetUnitDeckMainDataByDeckNo(deckNo);

			//存在しないデッキならreturn
			if(deckMainRecord == null){
				return;
			}

			//ユニットがセットされていないデッキならreturn
			if(deckMainRecord.userUnitDataId == 0L){
				return;
			}

			UnitDeckActiveRecord rec = new UnitDeckActiveRecord();
			// The id is fixed at 1, the same key that GetUnitDeckData queries.
			rec.unitDeckActiveId = 1;
			rec.deckNo = deckNo;

			SingletonMonoBehaviour<LocalDBManager>.Instance.LocalInsertData<UnitDeckActiveRecord>(rec);
		}

		//backgroundのunitDeckActive.rec存在チェック
		public bool CheckUnitDeckActiveTable()
		{
			if (File.Exists (SingletonMonoBehaviour<LocalDBManager>.Instance.localCachePath (typeof(UnitDeckActiveRecord)))) {
				return true;
			} else {
				return false;
			}
		}
	}
}
