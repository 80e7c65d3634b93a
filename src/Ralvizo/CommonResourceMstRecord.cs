/*
 * Maps a CommonResourceMst row naming one resource by id, type code, display name and file name,
 * with its creation time.
 */
using UnityEngine;
using System;
using SQLite4Unity3d;
using MessagePack;

namespace Ralvizo{
	[Table("CommonResourceMst")]
	public class CommonResourceMstRecord : AppRecordBase{
		[PrimaryKey]
		public int resourceMstId { get; set; }
		public int resourceType { get; set; }
		public string resourceName { get; set; }
		public string resourceFileName { get; set; }
		public DateTime createdTime { get; set; }
	}
}
