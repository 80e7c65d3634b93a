/*
 * Groups every merge unit-experience master row by gainType and then by rarity into nested
 * dictionaries. All rows come from one unfiltered AppUtilty.GetData call.
 */
using UnityEngine;
using System.Collections.Generic;
using Lorroren.Common;

namespace Ralvizo
{
	public class MergeUnitExpMstAccess
	{
		public Dictionary<int, Dictionary<int, MergeUnitExpMstRecord>> GetListData()
		{
			var recs = AppUtilty.GetData<MergeUnitExpMstRecord>(this, null);

			Dictionary<int, Dictionary<int, MergeUnitExpMstRecord>> v = new Dictionary<int, Dictionary<int, MergeUnitExpMstRecord>>();

			foreach (MergeUnitExpMstRecord rec in recs)
			{
				Dictionary<int, MergeUnitExpMstRecord> u = new Dictionary<int, MergeUnitExpMstRecord>();
				// The first row of a gainType registers a new inner dictionary. Later rows of that
				// gainType reuse it, and a repeated rarity overwrites the earlier row.
				if (v.ContainsKey(rec.gainType))
				{
					u = v[rec.gainType];
				}
				else
				{
					v[rec.gainType] = u;
				}

				u[rec.rarity] = rec;
			}
			return v;
		}
	}
}
