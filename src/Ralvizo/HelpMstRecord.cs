/*
 * Maps a HelpMst row linking a help id to a scene and page, with a flag for opening it on first
 * visit.
 */
using UnityEngine;
using SQLite4Unity3d;

namespace Ralvizo{
	[Table("HelpMst")]
	public class HelpMstRecord : AppRecordBase {

		[PrimaryKey]
		public int helpId { get; set; }
		public string sceneName { get; set; }
		public string pageName { get; set; }
		public bool forceOpenAtFirstTime { get; set; }
	}
}
