/*
 * Maps a UserItemData row keyed by userItemId: how many of one item master a user holds, with
 * timestamps.
 */
using UnityEngine;
using System;
using SQLite4Unity3d;

namespace Ralvizo{
	[Table("UserItemData")]
	public class UserItemDataRecord : AppRecordBase {

		[PrimaryKey]
		public int userItemId { get; set; }
		public int userId { get; set; }
		public int itemMstId { get; set; }
		public int itemNum { get; set; }
		public DateTime createdTime { get; set; }
		public DateTime updatedTime { get; set; }

	}
}
