/*
 * Maps a GuildData row keyed by guildDataId: a guild's name, description, approval type code,
 * member count, total wins, deletion flag and timestamps.
 */
using UnityEngine;
using System;
using SQLite4Unity3d;
using MessagePack;

namespace Ralvizo{
	[Table("GuildData")]
	public class GuildDataRecord : AppRecordBase{

		[PrimaryKey]
		public int guildDataId { get; set; }
		public string guildName { get; set; }
		public string guildDescription { get; set; }
		public int guildApprovalType { get; set; }
		public int memberNum { get; set; }
		public int totalWinCount { get; set; }
		public int isDeleted { get; set; }
		public DateTime createdTime { get; set; }
		public DateTime updatedTime { get; set; }
	}
}
