using SQLite4Unity3d;


namespace Ralvizo
{
	/// <summary>アイテム毎のTasuマスタ用データ構造</summary>
    [SQLite4Unity3d.Table("MergeTasuMst")]
    public class MergeTasuMstRecord : AppRecordBase
    {
		///<summary>アイテムマスタID</summary>
        [SQLite4Unity3d.PrimaryKey]
		public int itemMstId{get;set;}
		///<summary>アイテムのステータスタイプ</summary>
		public int status{get;set;}
		///<summary>アイテムステータス効果値</summary>
		public float value{get;set;}
	}
}
