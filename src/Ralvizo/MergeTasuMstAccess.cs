/*
 * Reads merge tasu master rows by item master id. It returns one matching row from a filtered
 * AppUtilty.GetData query, or all rows in a dictionary keyed by that id.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using Lorroren.Common;
using System;

namespace Ralvizo
{
	public class MergeTasuMstAccess
	{
		public MergeTasuMstRecord GetValueByItemMstId(int itemMstId)
		{
			System.Linq.Expressions.Expression<Func<MergeTasuMstRecord, bool>> ex = w => w.itemMstId == itemMstId;
			return AppUtilty.GetData(this, ex).FirstOrDefault();
		}

		public Dictionary<int, MergeTasuMstRecord> GetAllDataKeyItemMstId()
		{
			Dictionary<int, MergeTasuMstRecord> dict = new Dictionary<int, MergeTasuMstRecord>();
			foreach (MergeTasuMstRecord value in AppUtilty.GetData<MergeTasuMstRecord>(this, null))
				dict.Add(value.itemMstId, value);
			return dict;
		}
	}
}
