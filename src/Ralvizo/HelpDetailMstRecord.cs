using UnityEngine;
using SQLite4Unity3d;

namespace Ralvizo{
	[Table("HelpDetailMst")]
	public class HelpDetailMstRecord : AppRecordBase {

		/// <summary>
		/// The pair of helpMstId and order is unique together, so an order value may repeat under
		/// a different helpMstId.
		/// </summary>
		[PrimaryKey,Indexed(Name = "HelpDetailMst_helpMstId_order", Order = 1, Unique = true)]
		public int helpMstId { get; set; }
		[Indexed(Name = "HelpDetailMst_helpMstId_order", Order = 2, Unique = true),PrimaryKey]
		public int order { get; set; }
		public string title { get; set; }
		public string description { get; set; }
		public string img { get; set; }
	}
}
