/*
 * Maps a UserRankMst row giving, for one rank, the exp needed for the next rank, a stamina value
 * and a limited flag.
 */
using UnityEngine;
using SQLite4Unity3d;
using MessagePack;

namespace Ralvizo{
	[Table("UserRankMst")]
	public class UserRankMstRecord : AppRecordBase{
		[PrimaryKey]
		public int userRankMstId { get; set; }
		public int rank { get; set; }
		public int nextRankExp { get; set; }
		public int stamina { get; set; }
		public int isLimited { get; set; }
	}
}
