using System;
using SQLite4Unity3d;


namespace Ralvizo
{
	/// <summary>個人戦スケジュールマスタ用データ構造</summary>
    [SQLite4Unity3d.Table("PrivateMatchScheduleMst")]
    public class PrivateMatchScheduleMstRecord : AppRecordBase
    {
		///<summary>個人戦スケジュールマスタID</summary>
        [SQLite4Unity3d.PrimaryKey]
		public int privateMatchScheduleMstId{get;set;}
		///<summary>期間 (開始)</summary>
		public DateTime startTime{get;set;}
		///<summary>期間 (終了)</summary>
		public DateTime endTime{get;set;}
		///<summary>消費スタミナ</summary>
		public int cost{get;set;}
	}
}
