/*
 * Maps an ItemMst row keyed by itemMstId: an item's name, image, category, rarity, element,
 * description, purchasable flag and creation time.
 */
using UnityEngine;
using System;
using SQLite4Unity3d;
using MessagePack;

namespace Ralvizo{
	[Table("ItemMst")]
	public class ItemMstRecord : AppRecordBase {

		[PrimaryKey]
		public int itemMstId { get; set; }
		public string name { get; set; }
		public string img { get; set; }
		public int categoryType { get; set; }
		public int rarity { get; set; }
		public int element { get; set; }
		public string description { get; set; }
		public int isCanBuy { get; set; }

		public DateTime createdTime { get; set; }

	}
}
