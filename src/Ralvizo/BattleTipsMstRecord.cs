using System;
using SQLite4Unity3d;


namespace Ralvizo
{
	/// <summary>バトルローディングTipsマスタ用データ構造</summary>
    [SQLite4Unity3d.Table("BattleTipsMst")]
    public class BattleTipsMstRecord : AppRecordBase
    {
		///<summary>TipsマスタID</summary>
        [SQLite4Unity3d.PrimaryKey]
		public int tipsMstId{get;set;}
		///<summary>Tipsタイトル</summary>
		public string title{get;set;}
		///<summary>Tipsボディ</summary>
		public string body{get;set;}
		///<summary>Tips画像ファイル名</summary>
		public string img{get;set;}
		///<summary>表示優先度 (0 はランダム)</summary>
		public int priority{get;set;}
		///<summary>期間 (開始)</summary>
		public DateTime startTime{get;set;}
		///<summary>期間 (終了)</summary>
		public DateTime endTime{get;set;}
	}
}
