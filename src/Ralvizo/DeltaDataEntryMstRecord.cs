using SQLite4Unity3d;


namespace Ralvizo
{
	/// <summary>差分取得エントリーマスタ用データ構造</summary>
    [SQLite4Unity3d.Table("DeltaDataEntryMst")]
    public class DeltaDataEntryMstRecord : AppRecordBase
    {
		///<summary>エントリーID</summary>
        [SQLite4Unity3d.PrimaryKey]
		public int entryId{get;set;}
		///<summary>テーブル名</summary>
		public string tableName{get;set;}
		///<summary>API名</summary>
		public string api{get;set;}
		///<summary>API response key name</summary>
		public string resName{get;set;}
	}
}
