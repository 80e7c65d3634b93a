using SQLite4Unity3d;


namespace Ralvizo
{
	/// <summary>レアリティ&吸収タイプ毎の経験値マスタ用データ構造</summary>
    [SQLite4Unity3d.Table("MergeUnitExpMst")]
    public class MergeUnitExpMstRecord : AppRecordBase
    {
		///<summary>レアリティ&吸収タイプ毎の経験値マスタID</summary>
        [SQLite4Unity3d.PrimaryKey]
		public int mergeUnitExpMstId{get;set;}
		///<summary>レアリティ</summary>
		public int rarity{get;set;}
		///<summary>吸収タイプ</summary>
		public int gainType{get;set;}
		///<summary>経験値</summary>
		public int exp{get;set;}
	}
}
