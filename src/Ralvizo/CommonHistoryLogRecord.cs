/*
 * Maps a CommonHistoryLog row keyed by logId: one entry for a user, with category and type codes,
 * the object involved, a count and a message.
 */
using UnityEngine;
using System;
using SQLite4Unity3d;
using MessagePack;

namespace Ralvizo{
	[Table("CommonHistoryLog")]
	public class CommonHistoryLogRecord : AppRecordBase{
		[PrimaryKey]
		public int logId { get; set; }
		public int userId { get; set; }
		public int category { get; set; }
		public int type { get; set; }
		public int objectType { get; set; }
		public int objectId { get; set; }
		public string objectName { get; set; }
		public int num { get; set; }
		public string message { get; set; }
		public DateTime createdTime { get; set; }
	}
}
