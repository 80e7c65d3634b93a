using System;
using SQLite4Unity3d;


namespace Ralvizo
{
	/// <summary>対人戦BGMマスタ用データ構造</summary>
    [SQLite4Unity3d.Table("SoundBattleMst")]
    public class SoundBattleMstRecord : AppRecordBase
    {
		///<summary>対人戦BGM ID</summary>
        [SQLite4Unity3d.PrimaryKey]
		public int soundBattleMstId{get;set;}
		///<summary>オーディオファイル名</summary>
		public string cueSheetName{get;set;}
		///<summary>作成日時</summary>
		public DateTime createdTime{get;set;}
	}
}
