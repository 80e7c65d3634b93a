/*
 * Queries the skill level master rows, which carry a level and an exp value. It provides
 * exp-to-level and level-to-row lookups and a dictionary keyed by level built from the full list.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using Lorroren.Common;
using System;

namespace Ralvizo
{
	public class SkillLevelMstAccess
	{
		public List<SkillLevelMstRecord> GetAllList()
		{
			return AppUtilty.GetData<SkillLevelMstRecord> (this, null);
		}

		public SkillLevelMstRecord GetUnitLevelByExp(int exp)
		{
			System.Linq.Expressions.Expression<Func<SkillLevelMstRecord, bool>> ex = w => w.exp <= exp;
			// Takes the last row, in the order GetData returns them, whose exp does not exceed the
			// argument. With ascending rows at exp 0, 100 and 250, an input of 180 yields the row
			// at 100.
			return AppUtilty.GetData(this, ex).LastOrDefault();
		}

		public SkillLevelMstRecord GetExpByLevel(int level)
		{
			System.Linq.Expressions.Expression<Func<SkillLevelMstRecord, bool>> ex = w => w.level == level;
			return AppUtilty.GetData(this, ex).FirstOrDefault();
		}

		public IEnumerable<SkillLevelMstRecord> GetSkillNeedMaxExp(int level)
		{
			System.Linq.Expressions.Expression<Func<SkillLevelMstRecord, bool>> ex = w => w.level <= level;
			// Yields at most one row: the highest level at or below the argument. If every level
			// is above it, the sequence is empty.
			return AppUtilty.GetData(this, ex).OrderByDescending(o => o.level).Take(1);
		}
		public Dictionary<int, SkillLevelMstRecord> GetSkillLevelData()
		{
			List<SkillLevelMstRecord> skillLevelList = GetAllList ();
			Dictionary<int, SkillLevelMstRecord> skillLevelRecordList = new Dictionary<int, SkillLevelMstRecord>();

			foreach(SkillLevelMstRecord record in skillLevelList)
			{
				// A repeated level overwrites the earlier row instead of throwing.
				skillLevelRecordList[record.level] = record;
			}

			return skillLevelRecordList;
		}
	}
}
