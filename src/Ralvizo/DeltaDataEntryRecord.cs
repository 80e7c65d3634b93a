using System;
using SQLite4Unity3d;


namespace Ralvizo
{
	/// <summary>差分取得エントリーデータ用データ構造</summary>
    [SQLite4Unity3d.Table("DeltaDataEntry")]
    public class DeltaDataEntryRecord : AppRecordBase
    {
		///<summary>エントリーID (マスタ)</summary>
        [SQLite4Unity3d.PrimaryKey]
		public int entryMstId{get;set;}
		///<summary>最終更新時間</summary>
		public DateTime lastUpdatedTime{get;set;}
	}
}
