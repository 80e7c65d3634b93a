/*
 * Maps a ColosseumClassMst SQLite row: one colosseum class with large and middle tier numbers,
 * their names, a min and max point, and a limited flag.
 */
using UnityEngine;
using SQLite4Unity3d;
using MessagePack;

namespace Ralvizo{
	[Table("ColosseumClassMst")]
	public class ColosseumClassMstRecord : AppRecordBase{

		[PrimaryKey]
		public int colosseumClassMstId { get; set; }
		public int largeClass { get; set; }
		public int middleClass { get; set; }
		public string largeClassName { get; set; }
		public string middleClassName { get; set; }
		public int minPoint { get; set; }
		public int maxPoint { get; set; }
		public int isLimited { get; set; }
	}
}
