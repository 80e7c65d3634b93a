using SQLite4Unity3d;


namespace Ralvizo
{
	/// <summary>ユニット売却マスタ用データ構造</summary>
    [SQLite4Unity3d.Table("UnitSaleMst")]
    public class UnitSaleMstRecord : AppRecordBase
    {
		///<summary>ユニット売却マスタID</summary>
        [SQLite4Unity3d.PrimaryKey]
		public int unitSaleMstId{get;set;}
		///<summary>ユニットレアリティ(マスタ)</summary>
		public int rarity{get;set;}
		///<summary>ユニット売却価格</summary>
		public int price{get;set;}
	}
}
