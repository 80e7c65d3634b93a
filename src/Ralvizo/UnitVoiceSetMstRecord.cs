using SQLite4Unity3d;


namespace Ralvizo
{
	/// <summary>ユニットボイス設定マスタ用データ構造</summary>
    [SQLite4Unity3d.Table("UnitVoiceSetMst")]
    public class UnitVoiceSetMstRecord : AppRecordBase
    {
		///<summary>ユニットボイス設定マスタID</summary>
        [SQLite4Unity3d.PrimaryKey]
		public int unitVoiceSetMstId{get;set;}
		///<summary>ユニットボイスグループ設定ID</summary>
		public int unitVoiceGroupId{get;set;}
		///<summary>ユニットボイスマスタID</summary>
		public int unitVoiceMstId{get;set;}
		///<summary>順番</summary>
		public int order{get;set;}
	}
}
