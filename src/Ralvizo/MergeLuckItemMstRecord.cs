using SQLite4Unity3d;


namespace Ralvizo
{
	/// <summary>アイテム毎のキズナ取得量マスタ用データ構造</summary>
    [SQLite4Unity3d.Table("MergeLuckItemMst")]
    public class MergeLuckItemMstRecord : AppRecordBase
    {
		///<summary>アイテムマスタID</summary>
        [SQLite4Unity3d.PrimaryKey]
		public int itemMstId{get;set;}
		///<summary>キズナ増加量</summary>
		public int value{get;set;}
	}
}
