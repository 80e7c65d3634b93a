using SQLite4Unity3d;


namespace Ralvizo
{
	/// <summary>ユニット進化に必要なアイテムリスト(詳細)マスタ用データ構造</summary>
    [SQLite4Unity3d.Table("UnitEvolutionMaterialMst")]
    public class UnitEvolutionMaterialMstRecord : AppRecordBase
    {
		///<summary>ユニット進化に必要なアイテムリスト(詳細)マスタID</summary>
        [SQLite4Unity3d.PrimaryKey]
		public int unitEvolutionMaterialMstId{get;set;}
		///<summary>進化素材リストID</summary>
		public int evolutionMaterialListId{get;set;}
		///<summary>アイテムマスタID</summary>
		public int evolutionMaterialItemId{get;set;}
		///<summary>枚数</summary>
		public int num{get;set;}
	}
}
