/*
 * Maps a RelationshipData row, marked AppRecordBase.Create, that holds another user's profile
 * snapshot, a relationship label and friend meter progress. FromUserData builds one from a user
 * record and a unit record.
 */
using UnityEngine;
using System;
using SQLite4Unity3d;

namespace Ralvizo{
	[AppRecordBase.Create]
	[Table("RelationshipData")]
	public class RelationshipDataRecord : AppRecordBase {

		[PrimaryKey]
		public int relationshipDataId { get; set; }
		public int userId { get; set; }
		public int targetUserId { get; set; }
		
		public int rank { get; set; }
		public DateTime lastLoginTime { get; set; }
		public int unitMstId { get; set; }
		public int unitLevel { get; set; }
		public string name { get; set; }
		public string comment { get; set; }
		public bool viewFlag { get; set; }
		public string relationship { get; set; }
		public int colosseumClassMstId { get; set; }

		public int friendMeterPoint { get; set; }
		public int friendMeterTotalPoint { get; set; }
		public int friendMeterRewardCurrentCount { get; set; }

		public DateTime createdTime { get; set; }
		public DateTime updatedTime { get; set; }

		/// <summary>
		/// Copies the profile fields from userData and takes only unitLevel from unitData, so both
		/// arguments must be non-null. relationshipDataId, targetUserId, viewFlag,
		/// colosseumClassMstId and the friend meter fields keep their default values.
		/// </summary>
		public static RelationshipDataRecord FromUserData(UserDataRecord userData, UserUnitDataRecord unitData) {
			RelationshipDataRecord rec = new RelationshipDataRecord();
			rec.userId = userData.userId;
			rec.rank = userData.rank;
			rec.lastLoginTime = userData.lastLoginTime;
			rec.unitMstId = userData.unitMstId;
			rec.unitLevel = unitData.unitLevel;
			rec.name = userData.name;
			rec.comment = userData.comment;
			rec.relationship = "NO_DATA";
			rec.createdTime = userData.createdTime;
			rec.updatedTime = userData.updatedTime;
			return rec;
		}
	}
}
