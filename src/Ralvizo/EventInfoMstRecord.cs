/*
 * Maps an EventInfoMst row, also marked AppRecordBase.Create: an event image with sort order, OS
 * type, date window, target user code and stage and enabled flags.
 */
using UnityEngine;
using System;
using SQLite4Unity3d;

namespace Ralvizo{
	[Table("EventInfoMst")]
	[AppRecordBase.Create]
	public class EventInfoMstRecord : AppRecordBase {

		[PrimaryKey]
		public int eventInfoMstId { get; set; }
		public string image { get; set; }
		public int sortOrder { get; set; }
		public int osType { get; set; }
		public DateTime startDate { get; set; }
		public DateTime endDate { get; set; }
		public int targetUserCode { get; set; }
		public int isStage { get; set; }

		public int isEnabled { get; set; }

	}
}
