using SQLite4Unity3d;


namespace Ralvizo
{
	/// <summary>個人戦ステージマスタ用データ構造</summary>
    [SQLite4Unity3d.Table("StagePrivateMatchMst")]
    public class StagePrivateMatchMstRecord : AppRecordBase
    {
		///<summary>ID</summary>
        [SQLite4Unity3d.PrimaryKey]
		public int id{get;set;}
		///<summary>個人戦スケジュールマスタID</summary>
		public int privateMatchScheduleMstId{get;set;}
		///<summary>ステージマスタID</summary>
		public int stageMstId{get;set;}
		///<summary>優先表示順</summary>
		public int priority{get;set;}
	}
}
