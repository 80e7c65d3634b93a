using UnityEngine;
using SQLite4Unity3d;

namespace Ralvizo{
	[Table("HelpDetailMst")]
	public class HelpDetailMstRecord : AppRecordBase {

		/// <summary>
		/// Both columns are marked Unique on their own, so an order value cannot repeat even under
		/// a different helpMstId.
		/// </summary>
		[PrimaryKey,Unique]
		public int helpMstId { get; set; }
		[Unique,PrimaryKey]
		public int order { get; set; }
		public string title { get; set; }
		public string description { get; set; }
		public string img { get; set; }
	}
}
