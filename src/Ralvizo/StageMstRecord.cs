using System;
using SQLite4Unity3d;


namespace Ralvizo
{
	/// <summary>ステージマスタ用データ構造</summary>
    [SQLite4Unity3d.Table("StageMst")]
    public class StageMstRecord : AppRecordBase
    {
		///<summary>ステージマスタID</summary>
        [SQLite4Unity3d.PrimaryKey]
		public int stageMstId{get;set;}
		///<summary>ステージ名</summary>
		public string stageName{get;set;}
		///<summary>ステージ説明文</summary>
		public string stageDescription{get;set;}
		///<summary>シーン名</summary>
		public string sceneName{get;set;}
		///<summary>対人戦BGM ID</summary>
		public int soundBattleMstId{get;set;}
		///<summary>作成日時</summary>
		public DateTime createdTime{get;set;}
		///<summary>更新日時</summary>
		public DateTime updatedTime{get;set;}
	}
}
