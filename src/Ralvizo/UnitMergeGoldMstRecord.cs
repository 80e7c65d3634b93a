using SQLite4Unity3d;


namespace Ralvizo
{
	/// <summary>レベル毎の合成ゴールドマスタ用データ構造</summary>
    [SQLite4Unity3d.Table("UnitMergeGoldMst")]
    public class UnitMergeGoldMstRecord : AppRecordBase
    {
		///<summary>ユニットレベル</summary>
        [SQLite4Unity3d.PrimaryKey]
		public int level{get;set;}
		///<summary>素材1個あたりの場合</summary>
		public int itemGold{get;set;}
		///<summary>ユニット1体あたりの場合</summary>
		public int unitGold{get;set;}
	}
}
