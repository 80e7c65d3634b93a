/*
 * Stores one unit sort setting row: a sort type with category, value and trap id.
 */
using SQLite4Unity3d;


namespace Ralvizo
{
	/// <summary>
	/// Binds this class to the UnitSortData table, keyed by unitSortDataId.
	/// </summary>
	[SQLite4Unity3d.Table("UnitSortData")]
    public class UnitSortDataRecord : AppRecordBase
    {
        ///<summary>ユニットソートデータID</summary>
        [SQLite4Unity3d.PrimaryKey]
        public int unitSortDataId { get; set; }
		///<summary>ソートの種類</summary>
		public int type{get;set;}
		///<summary>ユニットカテゴリー</summary>
		public int category{get;set;}
		///<summary>カテゴリータイプ</summary>
		public int value{get;set;}
		///<summary>トラップID</summary>
		public int trapId{get;set;}
	}
}
