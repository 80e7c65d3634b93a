/*
 * Maps a ColosseumClassRewardMst row, tying a colosseum class id and rank to a point value and a
 * medal value.
 */
using UnityEngine;
using SQLite4Unity3d;
using MessagePack;

namespace Ralvizo{
	[Table("ColosseumClassRewardMst")]
	public class ColosseumClassRewardMstRecord : AppRecordBase{

		[PrimaryKey]
		public int id { get; set; }
		public int colosseumClassMstId { get; set; }
		public int rank { get; set; }
		public int point { get; set; }
		public int medal { get; set; }
	}
}
