using SQLite4Unity3d;


namespace Ralvizo
{
	/// <summary>ユニット用共通マスタ用データ構造</summary>
    [SQLite4Unity3d.Table("UnitCommonMst")]
    public class UnitCommonMstRecord : AppRecordBase
    {
		///<summary>ユニット共通マスタID</summary>
        [SQLite4Unity3d.PrimaryKey]
		public int unitCommonMstId{get;set;}
		///<summary>ユニット所持上限拡張に必要なメダル数</summary>
		public int unitBoxUseDiamondNum{get;set;}
		///<summary>ユニット所持上限拡張で拡張できる数</summary>
		public int unitBoxAddNum{get;set;}
		///<summary>ユニット所持上限数</summary>
		public int unitBoxMaxLimitNum{get;set;}
		///<summary>ステータス最大攻撃力</summary>
		public int statusMaxAtk{get;set;}
		///<summary>ステータス最大攻撃力(スキル攻撃力)</summary>
		public int statusMaxAtkTas{get;set;}
		///<summary>ステータス最大防御力</summary>
		public int statusMaxDef{get;set;}
		///<summary>ステータス最大防御力(スキル防御力)</summary>
		public int statusMaxDefTas{get;set;}
		///<summary>ステータス最大力</summary>
		public int statusMaxPow{get;set;}
		///<summary>ステータス最大力(スキルパワー)</summary>
		public int statusMaxPowTas{get;set;}
		///<summary>メインデッキ最大攻撃力</summary>
		public int deckMaxMainAtk{get;set;}
		///<summary>サブデッキ最大攻撃力</summary>
		public int deckMaxSubAtk{get;set;}
		///<summary>メインデッキ最大防御力</summary>
		public int deckMaxMainDef{get;set;}
		///<summary>サブデッキ最大防御力</summary>
		public int deckMaxSubDef{get;set;}
		///<summary>メインデッキ最大力</summary>
		public int deckMaxMainPow{get;set;}
		///<summary>サブデッキ最大力</summary>
		public int deckMaxSubPow{get;set;}
	}
}
