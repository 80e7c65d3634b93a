using SQLite4Unity3d;


namespace Ralvizo
{
	/// <summary>ユーザユニット選択データ用データ構造</summary>
    [SQLite4Unity3d.Table("UnitSelectionData")]
	public class UnitSelectionDataRecord : AppRecordBase
    {
		///<summary>ユーザユニットデータ ID</summary>
        [SQLite4Unity3d.PrimaryKey]
		public long userUnitDataId{get;set;}
		///<summary>ユーザー ID</summary>
		public int userId{get;set;}
		///<summary>選択状態フラグ</summary>
		public int isRegist{get;set;}
	}
}
