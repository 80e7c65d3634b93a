using System;
using SQLite4Unity3d;


namespace Ralvizo
{
	/// <summary>クエストBGMマスタ用データ構造</summary>
    [SQLite4Unity3d.Table("SoundMainMst")]
    public class SoundMainMstRecord : AppRecordBase
    {
		///<summary>クエストBGM ID</summary>
        [SQLite4Unity3d.PrimaryKey]
		public int soundMainMstId{get;set;}
		///<summary>オーディオファイル名</summary>
		public string cueSheetName{get;set;}
		///<summary>有効期間(開始)</summary>
		public DateTime startTime{get;set;}
		///<summary>有効期間(終了)</summary>
		public DateTime endTime{get;set;}
		///<summary>作成日時</summary>
		public DateTime createdTime{get;set;}
	}
}
