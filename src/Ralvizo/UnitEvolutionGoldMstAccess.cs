/*
 * Reads unit evolution gold master rows by rarity. It returns the first row with a given rarity,
 * or the whole table in a dictionary keyed by rarity.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using Lorroren.Common;
using System;

namespace Ralvizo
{
	public class UnitEvolutionGoldMstAccess
	{
		public UnitEvolutionGoldMstRecord GetDataByRarity(int rarity)
		{
			System.Linq.Expressions.Expression<Func<UnitEvolutionGoldMstRecord, bool>> ex = w => w.rarity == rarity;
			return AppUtilty.GetData(this, ex).FirstOrDefault();
		}

		public Dictionary<int, UnitEvolutionGoldMstRecord> GetAllDataKeyRarity()
		{
			Dictionary<int, UnitEvolutionGoldMstRecord> dict = new Dictionary<int, UnitEvolutionGoldMstRecord>();
			List<UnitEvolutionGoldMstRecord> list = AppUtilty.GetData<UnitEvolutionGoldMstRecord>(this, null);
			foreach (UnitEvolutionGoldMstRecord rec in list) {
				// Add throws when two rows share a rarity, whereas GetDataByRarity simply takes
				// the first of them.
				dict.Add (rec.rarity, rec);
			}
			return dict;
		}
	}
}
