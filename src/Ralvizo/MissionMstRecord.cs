/*
 * Maps a MissionMst row: a mission's OS type, link, category, pattern, order, texts, reward setup,
 * up to five reward objects, progress counts, period and status. Item rarity, element and image
 * fields for each of the five slots sit beside these, with an isNew flag on the same record.
 */
using UnityEngine;
using System;
using SQLite4Unity3d;
using MessagePack;

namespace Ralvizo{
	[Table("MissionMst")]
	public class MissionMstRecord : AppRecordBase{

		[PrimaryKey]
		public int missionMstId { get; set; }
		public int osType { get; set; }
		public string link { get; set; }
		public int category { get; set; }
        public int pattern { get; set; }
		public int sortOrder { get; set; }
		public string title { get; set; }
		public string message { get; set; }
		public int missionRewardType { get; set; }
		public int rewardGroupMstId { get; set; }
		/// <summary>
		/// There are five fixed reward slots, each made of objectTypeN, objectIdN and numN. Slot N
		/// lines up with itemRarityN, itemElementN and itemImgN further down, so adding a slot
		/// means adding six properties.
		/// </summary>
		public int objectType1 { get; set; }
		public int objectId1 { get; set; }
		public int num1 { get; set; }
		public int objectType2 { get; set; }
		public int objectId2 { get; set; }
		public int num2 { get; set; }
		public int objectType3 { get; set; }
		public int objectId3 { get; set; }
		public int num3 { get; set; }
		public int objectType4 { get; set; }
		public int objectId4 { get; set; }
		public int num4 { get; set; }
		public int objectType5 { get; set; }
		public int objectId5 { get; set; }
		public int num5 { get; set; }

		public int achievementNum { get; set; }	// ミッションタイプに合わせて、リプレイ数とかが入る
		public int achievedNum { get; set; }	// ミッションタイプに合わせて、リプレイ数とかが入る

		public DateTime startDate { get; set; } // 期間で(Period)
		public DateTime endDate { get; set; }

		public int missionStatus { get; set; }

		public DateTime clearedMissionStartTime { get; set; }
        // SQLiteには不要なので、サーバに送る
		public int itemRarity1 { get; set; }
		public int itemElement1 { get; set; }
		public string itemImg1 { get; set; }
		public int itemRarity2 { get; set; }
		public int itemElement2 { get; set; }
		public string itemImg2 { get; set; }
		public int itemRarity3 { get; set; }
		public int itemElement3 { get; set; }
		public string itemImg3 { get; set; }
		public int itemRarity4 { get; set; }
		public int itemElement4 { get; set; }
		public string itemImg4 { get; set; }
		public int itemRarity5 { get; set; }
		public int itemElement5 { get; set; }
		public string itemImg5 { get; set; }

		/// <summary>
		/// isNew is a read-write property with no Ignore attribute, so it is mapped as a column
		/// like the others.
		/// </summary>
		public bool isNew { get; set; }

	}
}
