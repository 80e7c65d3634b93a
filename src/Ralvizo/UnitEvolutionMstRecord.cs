using SQLite4Unity3d;


namespace Ralvizo
{
	/// <summary>ユニット進化マスタ用データ構造</summary>
    [SQLite4Unity3d.Table("UnitEvolutionMst")]
    public class UnitEvolutionMstRecord : AppRecordBase
    {
		///<summary>ユニット進化マスタID</summary>
        [SQLite4Unity3d.PrimaryKey]
		public int unitEvolutionMasterId{get;set;}
		///<summary>ユニットマスタID</summary>
		public int unitMstId{get;set;}
		///<summary>進化タイプ</summary>
		public int evolutionType{get;set;}
		///<summary>進化ユニットマスタID</summary>
		public int evolutionUnitId{get;set;}
		///<summary>進化素材リストID</summary>
		public int evolutionMaterialListId{get;set;}
	}
}
