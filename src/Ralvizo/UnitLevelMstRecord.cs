using SQLite4Unity3d;


namespace Ralvizo
{
	/// <summary>ユニットレベルマスタ用データ構造</summary>
    [SQLite4Unity3d.Table("UnitLevelMst")]
    public class UnitLevelMstRecord : AppRecordBase
    {
		///<summary>ユニットレベルマスタID</summary>
        [SQLite4Unity3d.PrimaryKey]
		public int unitLevelMstId{get;set;}
		///<summary>レアリティ</summary>
		public int rarity{get;set;}
		///<summary>レベル</summary>
		public int level{get;set;}
		///<summary>必要経験地</summary>
		public int exp{get;set;}
	}
}
