/*
 * Carries one owned unit's full detail: ids, level and skill progress, base and skill stats,
 * additional stats and an ability set id. Like SearchUserDataRecord, it has no SQLite Table or
 * PrimaryKey attribute. Power, additional power and skill cool time are float; every other stat is
 * int.
 */
namespace Ralvizo
{
    /// <summary>
    /// userUnitDataId is long here, matching the deck, favorite and selection records.
    /// </summary>
    public class UnitDetailDataRecord : AppRecordBase
    {
		///<summary>ユーザユニットデータ ID</summary>
		public long userUnitDataId{get;set;}
		///<summary>ユニットマスタID</summary>
		public int unitMstId{get;set;}
		///<summary>ユーザー ID</summary>
		public int userId{get;set;}
		///<summary>ユニットレベル</summary>
		public int unitLevel{get;set;}
		///<summary>ユニット経験値</summary>
		public int unitLevelExp{get;set;}
		///<summary>スキルレベル</summary>
		public int skillLevel{get;set;}
		///<summary>スキル経験値</summary>
		public int skillLevelExp{get;set;}
		///<summary>攻撃力</summary>
		public int unitAttack{get;set;}
		///<summary>防御力</summary>
		public int unitDefense{get;set;}
		///<summary>パワー</summary>
		public float unitPower{get;set;}
		///<summary>スキル攻撃力</summary>
		public int skillAttack{get;set;}
		///<summary>スキルパワー</summary>
		public int skillPower{get;set;}
		///<summary>スキルクールタイム</summary>
		public float skillCoolTime{get;set;}
		///<summary>追加攻撃力</summary>
		public int additionalAttack{get;set;}
		///<summary>追加防御力</summary>
		public int additionalDefense{get;set;}
		///<summary>追加パワー</summary>
		public float additionalPower{get;set;}
		///<summary>追加スキル設定ID</summary>
		public int unitAbilitySetMstId{get;set;}
	}
}
