/*
 * Maps a GuildJoinRequestData row: one user's request to join one guild, with a status code and
 * timestamps.
 */
using UnityEngine;
using System;
using SQLite4Unity3d;
using MessagePack;

namespace Ralvizo{
	[Table("GuildJoinRequestData")]
	public class GuildJoinRequestDataRecord : AppRecordBase{
		[PrimaryKey]
		public int guildJoinRequestDataId { get; set; }
		public int userId { get; set; }
		public int guildDataId { get; set; }
		public int requestStatus { get; set; }
		public DateTime createdTime { get; set; }
		public DateTime updatedTime { get; set; }
	}
}
