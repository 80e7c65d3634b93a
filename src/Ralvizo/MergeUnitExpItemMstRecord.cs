using SQLite4Unity3d;


namespace Ralvizo
{
	/// <summary>ユニット＆アイテム毎の経験値マスタ用データ構造</summary>
    [SQLite4Unity3d.Table("MergeUnitExpItemMst")]
    public class MergeUnitExpItemMstRecord : AppRecordBase
    {
		///<summary>アイテムマスタID</summary>
        [SQLite4Unity3d.PrimaryKey]
		public int itemMstId{get;set;}
		///<summary>経験値</summary>
		public int exp{get;set;}
	}
}
