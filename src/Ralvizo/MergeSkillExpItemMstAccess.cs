/*
 * Reads merge skill-experience item master rows by item master id. It returns either one row from
 * a filtered AppUtilty.GetData query or every row gathered into a dictionary.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using Lorroren.Common;
using System;

namespace Ralvizo
{
	public class MergeSkillExpItemMstAccess
	{
		public MergeSkillExpItemMstRecord GetDataByItemMstId(int itemMstId)
		{
			System.Linq.Expressions.Expression<Func<MergeSkillExpItemMstRecord, bool>> ex = w => w.itemMstId == itemMstId;
			return AppUtilty.GetData(this, ex).FirstOrDefault();
		}

		public Dictionary<int, MergeSkillExpItemMstRecord> GetAllDataKeyitemMstId()
		{
			Dictionary<int, MergeSkillExpItemMstRecord> dict = new Dictionary<int, MergeSkillExpItemMstRecord>();
			foreach (MergeSkillExpItemMstRecord value in AppUtilty.GetData<MergeSkillExpItemMstRecord>(this, null))
			{
				// Add throws when two rows share an itemMstId, so each id must appear in the table
				// only once.
				dict.Add(value.itemMstId, value);
			}
			return dict;
		}
	}
}
