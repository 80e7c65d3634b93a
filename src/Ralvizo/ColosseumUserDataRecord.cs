/*
 * Maps a ColosseumUserData row with one user's current colosseum class and points, best class and
 * points with their dates, and lifetime battle totals.
 */
using UnityEngine;
using System;
using SQLite4Unity3d;
using MessagePack;

namespace Ralvizo{
	[Table("ColosseumUserData")]
	public class ColosseumUserDataRecord : AppRecordBase{

		[PrimaryKey]
		public int id { get; set; }
		public int userId { get; set; }
		public int colosseumClassMstId { get; set; }
		public int point { get; set; }
		public int maxColosseumClassMstId { get; set; }
		public DateTime maxColosseumClassDate { get; set; }
		public int maxPoint { get; set; }
		public DateTime maxPointDate { get; set; }
		public int playCount { get; set; }
		public int totalKillCount { get; set; }
		public int totalBeKilledCount { get; set; }
		/// <summary>
		/// totalDamagePoint is a long while maxDamagePoint is an int, so the running total has the
		/// wider range.
		/// </summary>
		public long totalDamagePoint { get; set; }
		/// <summary>
		/// ranking1Count to ranking6Count are six separate columns, one for each ranking position.
		/// </summary>
		public int ranking1Count { get; set; }
		public int ranking2Count { get; set; }
		public int ranking3Count { get; set; }
		public int ranking4Count { get; set; }
		public int ranking5Count { get; set; }
		public int ranking6Count { get; set; }
		/// <summary>
		/// Each best-record pair stores a unit master id together with its kill count or damage
		/// value.
		/// </summary>
		public int maxKillUnitMstId { get; set; }
		public int maxKillCount { get; set; }
		public int maxDamageUnitMstId { get; set; }
		public int maxDamagePoint { get; set; }
		public int lastColosseumBattleDataId { get; set; }
		public DateTime createdTime { get; set; }
		public DateTime updatedTime { get; set; }
	}
}
