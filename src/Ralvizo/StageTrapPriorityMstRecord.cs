using SQLite4Unity3d;


namespace Ralvizo
{
	/// <summary>ステージ別用トラップ優先表示マスタ用データ構造</summary>
    [SQLite4Unity3d.Table("StageTrapPriorityMst")]
    public class StageTrapPriorityMstRecord : AppRecordBase
    {
		///<summary>ID</summary>
        [SQLite4Unity3d.PrimaryKey]
		public int id{get;set;}
		///<summary>ステージマスタID</summary>
		public int stageMstId{get;set;}
		///<summary>トラップID</summary>
		public int trapId{get;set;}
		///<summary>優先表示順</summary>
		public int priority{get;set;}
	}
}
