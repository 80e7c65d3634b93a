/*
 * Maps a FriendMeterRewardMst row, marked AppRecordBase.Create: a reward tied to a total point
 * count and a full tank count, with its type, id, amount, action type, comment and deleted flag.
 */
using UnityEngine;
using SQLite4Unity3d;

namespace Ralvizo{
	[AppRecordBase.Create]
	[Table("FriendMeterRewardMst")]
	public class FriendMeterRewardMstRecord : AppRecordBase {

		[PrimaryKey]
		public int friendMeterRewardMstId { get; set; }
		public int friendMeterTotalPointCount { get; set; }
		public int friendMeterFullTankCount { get; set; }
		public int rewardType { get; set; }
		public int rewardMstId { get; set; }
		public int rewardNum { get; set; }
		public int rewardActionType { get; set; }
		public string rewardPresentComment { get; set; }
		public int isDeleted { get; set; }
	}
}
