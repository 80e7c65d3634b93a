/*
 * Maps a PresentData row keyed by a long id: one present for a user, with type, object id, amount,
 * action type, info text, status flag and created, received and updated times.
 */
using UnityEngine;
using System;
using SQLite4Unity3d;

namespace Ralvizo{
	[Table("PresentData")]
	public class PresentDataRecord : AppRecordBase {

		[PrimaryKey]
		public long presentDataId { get; set; }
		public int userId { get; set; }
		public int presentType { get; set; }
		public int objectId { get; set; }
		public int num { get; set; }
		public int actionType { get; set; }
		public string infoText { get; set; }
		public int statusFlag { get; set; }
		public DateTime createdTime { get; set; }
		public DateTime receivedTime { get; set; }
		public DateTime updatedTime { get; set; }
	}
}
