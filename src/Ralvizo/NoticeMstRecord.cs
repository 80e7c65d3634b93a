/*
 * Maps a NoticeMst row, marked AppRecordBase.Create: a notice's category, order, OS type, title,
 * image, comment, body, link, targeting, display window and timestamps.
 */
using UnityEngine;
using System;
using SQLite4Unity3d;

namespace Ralvizo{
	[Table("NoticeMst")]
	[AppRecordBase.Create]
	public class NoticeMstRecord : AppRecordBase{

		[PrimaryKey]
		public int noticeMstId { get; set; }
		public int category { get; set; }
		public int sortOrder { get; set; }
		public int osType { get; set; }
		public string title { get; set; }
		public string titleImage { get; set; }
		public string titleComment { get; set; }
		public string message { get; set; }
		public string link { get; set; }
		public int targetUserCode { get; set; }
		/// <summary>
		/// isStage and isEnabled are int flags, stored the same way as in EventInfoMstRecord.
		/// </summary>
		public int isStage { get; set; }
		public int isEnabled { get; set; }

		public DateTime startDate { get; set; }
		public DateTime endDate { get; set; }

		public DateTime createdTime { get; set; }
		public DateTime updatedTime { get; set; }
	}
}
