using SQLite4Unity3d;


namespace Ralvizo
{
	/// <summary>レアリティ&吸収タイプ毎のスキル経験値マスタ用データ構造</summary>
    [SQLite4Unity3d.Table("MergeSkillExpMst")]
    public class MergeSkillExpMstRecord : AppRecordBase
    {
		///<summary>レアリティ&吸収タイプ毎のスキル経験値マスタID</summary>
        [SQLite4Unity3d.PrimaryKey]
		public int mergeSkillExpMstId{get;set;}
		///<summary>レアリティ</summary>
		public int rarity{get;set;}
		///<summary>吸収タイプ</summary>
		public int gainType{get;set;}
		///<summary>スキル経験値吸収量</summary>
		public int exp{get;set;}
	}
}
