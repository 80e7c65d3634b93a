/*
 * Maps a GuildUserData row keyed by userId, so the table holds at most one guild membership for
 * each user.
 */
using UnityEngine;
using System;
using SQLite4Unity3d;
using MessagePack;

namespace Ralvizo{
	[Table("GuildUserData")]
	public class GuildUserDataRecord : AppRecordBase{
		[PrimaryKey]
		public int userId { get; set; }
		public int guildDataId { get; set; }
		public int guildRoleType { get; set; }
		public int isDeleted { get; set; }
		public DateTime createdTime { get; set; }
		public DateTime updatedTime { get; set; }

	}
}
