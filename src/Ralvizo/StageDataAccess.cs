/*
 * Reads stage and private-match records through AppUtilty.GetData, filtering each query by id or
 * current time.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

namespace Ralvizo
{
	public class StageDataAccess
	{
		public StageMstRecord GetStageMst(int stageMstId)
		{
			return AppUtilty.GetData<StageMstRecord>(this, w => w.stageMstId == stageMstId).FirstOrDefault();
		}

		public List<StagePrivateMatchMstRecord> GetStagePrivateMatchMst(int privateMatchScheduleMstId)
		{
			// Sorted ascending by priority, so the lowest priority value comes first.
			return AppUtilty.GetData<StagePrivateMatchMstRecord>(this, w => w.privateMatchScheduleMstId == privateMatchScheduleMstId).OrderBy(o => o.priority).ToList();
		}

		public PrivateMatchScheduleMstRecord GetPrivateMatchScheduleMstRecord()
		{
			// Read once so that every record is compared against the same instant.
			var now = AppUtilty.Now;
			// Start is inclusive and end exclusive, so a schedule ending exactly now is skipped;
			// with overlaps the first match wins.
			return AppUtilty.GetData<PrivateMatchScheduleMstRecord>(this, w => (w.startTime <= now && now <w.endTime)).FirstOrDefault();
		}
	}
}
