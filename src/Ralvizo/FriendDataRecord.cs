/*
 * Holds one relationship between userId and targetUserId, with a view flag for each side and an
 * accepted flag. It has no Table attribute, so the table name comes from the class name.
 */
using UnityEngine;
using System;
using SQLite4Unity3d;

namespace Ralvizo{
	public class FriendDataRecord : AppRecordBase {

		[PrimaryKey]
		public int relationshipDataId { get; set; }
		public int userId { get; set; }
		public int targetUserId { get; set; }
		public string relationship { get; set; }
		public int viewFlag { get; set; }
		public int targetViewFlag { get; set; }
		public int acceptedFlag { get; set; }
		public DateTime createdTime { get; set; }
		public DateTime updatedTime { get; set; }
		public int isDelete { get; set; }
	}
}
