/*
 * Groups the user's rank, exp, stamina and its update time, and coin, gold and medal counts with a
 * nowTime value in one object. It maps no table.
 */
using UnityEngine;
using System;
using SQLite4Unity3d;
using MessagePack;

namespace Ralvizo{
	// Headerの状態取得用
	public class HeaderData {
		public int userId { get; set; }
		public int rank { get; set; }
		public int exp { get; set; }
		public int stamina { get; set; }
		public DateTime staminaUpdatedTime { get; set; }
		public int totalCoin { get; set; }
		public int gold { get; set; }
		public int medal { get; set; }
		public DateTime nowTime { get; set; }
	}
}
