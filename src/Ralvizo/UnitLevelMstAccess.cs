/*
 * Queries the unit level master by rarity, combined with either a level or a total experience.
 * Each call builds a filter lambda for AppUtilty.GetData and then picks from the returned rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace Ralvizo
{
	public class UnitLevelMstAccess
	{
		//====================================================
		// unitLevelMst.dbからのレコード取得
		//====================================================

		/// <summary>
		/// Rarityを指定条件にマスターユニットLvの情報を取得する。
		/// </summary>
		public List<UnitLevelMstRecord> GetUnitLevelByRarity(int rarity) {

			Expression<Func<UnitLevelMstRecord, bool>> filter = (w) => w.rarity == rarity;
			return AppUtilty.GetData<UnitLevelMstRecord> (this, filter);
		}

		/// <summary>
		/// Rarityと総経験値を指定条件にマスターユニットLvの情報を取得する。
		/// </summary>
		public UnitLevelMstRecord GetUnitLevelByExp(int rarity, int exp) {

			Expression<Func<UnitLevelMstRecord, bool>> filter = (w) => w.rarity == rarity && w.exp <= exp;
			// Keeps rows at or below exp and takes the last one. If rows come back in ascending
			// exp order, rarity 3 with exp 180 against thresholds 0, 100 and 250 returns the
			// exp-100 level.
			return AppUtilty.GetData<UnitLevelMstRecord> (this, filter).LastOrDefault ();
		}

		/// <summary>
		/// Rarityとレベルを指定条件にマスターユニットLvの情報を取得する。
		/// </summary>
		public UnitLevelMstRecord GetExpByRarityLevel(int rarity, int level) {

			Expression<Func<UnitLevelMstRecord, bool>> filter = (w) => w.rarity == rarity && w.level == level;
			return AppUtilty.GetData<UnitLevelMstRecord> (this, filter).FirstOrDefault ();
		}

		/// <summary>
		/// 指定するレベルになるまでに必要な経験値を取得する。
		/// </summary>
		public IEnumerable<UnitLevelMstRecord> GetUnitNeedMaxExp(int rarity, int level) {
			Expression<Func<UnitLevelMstRecord, bool>> filter = (w) => w.rarity == rarity && w.level <= level;
			List<UnitLevelMstRecord> unitLevelMstRecords = AppUtilty.GetData<UnitLevelMstRecord> (this, filter);

			// レベルが降順で並び替えられるため 引数で指定したレベルになるまで必要な経験値を取得できる
			IOrderedEnumerable<UnitLevelMstRecord> orderedUnitLevelMstRecords = unitLevelMstRecords.OrderByDescending (o => o.level);
			// Yields at most one record, the highest level not above the argument. Asking for
			// level 5 when only levels 1 to 3 exist gives level 3; no rows gives an empty
			// sequence.
			IEnumerable<UnitLevelMstRecord> maxUnitLevelMstRecord = orderedUnitLevelMstRecords.Take(1);

			return maxUnitLevelMstRecord;
		}
	}
}
