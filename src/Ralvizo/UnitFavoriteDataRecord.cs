using SQLite4Unity3d;


namespace Ralvizo
{
	/// <summary>ユーザユニットお気に入りデータ用データ構造</summary>
    [SQLite4Unity3d.Table("UnitFavoriteData")]
	public class UnitFavoriteDataRecord : AppRecordBase
    {
		///<summary>ユーザユニットデータ ID</summary>
        [SQLite4Unity3d.PrimaryKey]
		public long userUnitDataId{get;set;}
		///<summary>ユーザー ID</summary>
		public int userId{get;set;}
		///<summary>お気に入り状態フラグ</summary>
		public int isRegist{get;set;}
	}
}
