/*
 * Maps a MovieMst row: a movie's cpk and movie names, caption text, loop flag, the scene and page
 * to jump to, priority, and display window.
 */
using UnityEngine;
using System;
using SQLite4Unity3d;

namespace Ralvizo{
	[Table("MovieMst")]
	public class MovieMstRecord : AppRecordBase{

		[PrimaryKey]
		public int movieMstId { get; set; }
		public string cpkName { get; set; }
		public string movieName { get; set; }
		public string telop { get; set; }
		public bool loopFlag { get; set; }
		public string jumpSceneName { get; set; }
		public string jumpPageName { get; set; }
		public int priority { get; set; }
		public DateTime startTime { get; set; }
		public DateTime endTime { get; set; }

	}
}
