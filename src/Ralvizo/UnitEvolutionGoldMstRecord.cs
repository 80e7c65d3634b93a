using SQLite4Unity3d;


namespace Ralvizo
{
	/// <summary>レアリティ毎の進化時に必要なゴールドマスタ用データ構造</summary>
    [SQLite4Unity3d.Table("UnitEvolutionGoldMst")]
    public class UnitEvolutionGoldMstRecord : AppRecordBase
    {
		///<summary>レアリティ(マスタ)</summary>
        [SQLite4Unity3d.PrimaryKey]
		public int rarity{get;set;}
		///<summary>ゴールド</summary>
		public int gold{get;set;}
	}
}
