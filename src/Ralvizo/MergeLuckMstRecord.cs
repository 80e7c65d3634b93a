using SQLite4Unity3d;


namespace Ralvizo
{
	/// <summary>レアリティ毎のキズナ取得量マスタ用データ構造</summary>
    [SQLite4Unity3d.Table("MergeLuckMst")]
    public class MergeLuckMstRecord : AppRecordBase
    {
		///<summary>ユニットレアリティ(マスタ)</summary>
        [SQLite4Unity3d.PrimaryKey]
		public int rarity{get;set;}
		///<summary>キズナ増加量</summary>
		public int value{get;set;}
	}
}
