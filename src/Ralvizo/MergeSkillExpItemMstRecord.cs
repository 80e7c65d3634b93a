using SQLite4Unity3d;


namespace Ralvizo
{
	/// <summary>アイテム毎のスキル経験値マスタ用データ構造</summary>
    [SQLite4Unity3d.Table("MergeSkillExpItemMst")]
    public class MergeSkillExpItemMstRecord : AppRecordBase
    {
		///<summary>アイテムマスタID</summary>
        [SQLite4Unity3d.PrimaryKey]
		public int itemMstId{get;set;}
		///<summary>スキルマスタID</summary>
		public int skillId{get;set;}
		///<summary>スキル経験地増加量</summary>
		public int exp{get;set;}
	}
}
