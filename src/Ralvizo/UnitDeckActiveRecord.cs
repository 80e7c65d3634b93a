using SQLite4Unity3d;


namespace Ralvizo
{
	/// <summary>ユーザデッキデータ用データ構造</summary>
    [SQLite4Unity3d.Table("UnitDeckActive")]
    public class UnitDeckActiveRecord : AppRecordBase
    {
		///<summary>ユニットデッキアクティブID</summary>
        [SQLite4Unity3d.PrimaryKey]
		public int unitDeckActiveId{get;set;}
		///<summary>アクティブなデッキNo</summary>
		public int deckNo{get;set;}
	}
}
