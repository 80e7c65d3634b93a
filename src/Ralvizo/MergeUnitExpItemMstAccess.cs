/*
 * Reads merge unit-experience item master rows by item master id. It returns a single row from a
 * filtered query, or the whole table gathered into a dictionary keyed by that id.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using Lorroren.Common;
using System;

namespace Ralvizo
{
	public class MergeUnitExpItemMstAccess
	{
		public MergeUnitExpItemMstRecord GetDataByUserItemId(int itemMstId)
		{
			System.Linq.Expressions.Expression<Func<MergeUnitExpItemMstRecord, bool>> ex = w => w.itemMstId == itemMstId;
			// The argument is compared with the record's itemMstId. The first match is returned,
			// or the default when nothing matches.
			return AppUtilty.GetData(this, ex).FirstOrDefault();
		}

		public Dictionary<int, MergeUnitExpItemMstRecord> GetAllDataKeyItemMstId()
		{
			Dictionary<int, MergeUnitExpItemMstRecord> dict = new Dictionary<int, MergeUnitExpItemMstRecord>();
			foreach (MergeUnitExpItemMstRecord value in AppUtilty.GetData<MergeUnitExpItemMstRecord>(this, null))
			{
				dict.Add(value.itemMstId, value);
			}
			return dict;
		}
	}
}
