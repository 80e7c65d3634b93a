/*
 * Loads every merge skill-experience master row in one unfiltered query and nests the rows by
 * gainType and then by rarity. Callers read a row as result[gainType][rarity].
 */
using UnityEngine;
using System.Collections.Generic;
using Lorroren.Common;

namespace Ralvizo
{
	public class MergeSkillExpMstAccess
	{
		public Dictionary<int, Dictionary<int, MergeSkillExpMstRecord>> GetListData()
		{
			var recs = AppUtilty.GetData<MergeSkillExpMstRecord>(this, null);

			Dictionary<int, Dictionary<int, MergeSkillExpMstRecord>> v = new Dictionary<int, Dictionary<int, MergeSkillExpMstRecord>>();

			foreach (MergeSkillExpMstRecord rec in recs)
			{
				Dictionary<int, MergeSkillExpMstRecord> u = new Dictionary<int, MergeSkillExpMstRecord>();
				if (v.ContainsKey(rec.gainType))
				{
					u = v[rec.gainType];
				}
				else
				{
					v[rec.gainType] = u;
				}

				// Indexer assignment keeps the last row for a repeated gainType and rarity pair.
				// Rows (1,3), (1,4) and (2,3) give {1:{3,4}, 2:{3}}.
				u[rec.rarity] = rec;
			}
			return v;
		}
	}
}
