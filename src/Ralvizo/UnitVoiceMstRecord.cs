using SQLite4Unity3d;


namespace Ralvizo
{
	/// <summary>ユニットボイスマスタ用データ構造</summary>
    [SQLite4Unity3d.Table("UnitVoiceMst")]
    public class UnitVoiceMstRecord : AppRecordBase
    {
		///<summary>ユニットボイスマスタID</summary>
        [SQLite4Unity3d.PrimaryKey]
		public int unitVoiceMstId{get;set;}
		///<summary>ラベル名</summary>
		public string label{get;set;}
		///<summary>オーディオファイル名</summary>
		public string fileName{get;set;}
		///<summary>説明</summary>
		public string memo{get;set;}
	}
}
