/*
 * Logs a friend meter reward from a battle: the receiving user, the partner, and the reward's
 * type, id and amount.
 */
using UnityEngine;
using SQLite4Unity3d;

namespace Ralvizo{
	public class FriendMeterRewardLogRecord : AppRecordBase {

		public int battleDataId { get; set; }
		public int userId { get; set; }
		public int targetUserId { get; set; }
		public int rewardType { get; set; }
		public int rewardMstId { get; set; }
		public int rewardNum { get; set; }
	}
}
