/*
 * Logs how one battle changed the friend meter between two users: points before and after, with
 * round and status.
 */
using UnityEngine;
using SQLite4Unity3d;

namespace Ralvizo{
	public class FriendMeterPointDataLogRecord : AppRecordBase {

		public int battleDataId { get; set; }
		public int userId { get; set; }
		public int targetUserId { get; set; }
		public int beforePoint { get; set; }
		public int afterPoint { get; set; }
		public int round { get; set; }
		public int status { get; set; }
	}
}
