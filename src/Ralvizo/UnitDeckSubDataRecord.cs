using System;
using SQLite4Unity3d;


namespace Ralvizo
{
	/// <summary>ユーザデッキサブデータ用データ構造</summary>
    [SQLite4Unity3d.Table("UnitDeckSubData")]
    public class UnitDeckSubDataRecord : AppRecordBase
    {
		///<summary>ユニットデッキサブデータID</summary>
        [SQLite4Unity3d.PrimaryKey]
		public int unitDeckSubDataId{get;set;}
		///<summary>ユニットデッキメインデータID</summary>
		public int unitDeckMainDataId{get;set;}
		///<summary>ユーザID</summary>
		public int userId{get;set;}
		///<summary>ユーザユニットデータID</summary>
		public long userUnitDataId{get;set;}
		///<summary>サブNo</summary>
		public int subNo{get;set;}
		///<summary>作成日時</summary>
		public DateTime createdTime{get;set;}
		///<summary>更新日時</summary>
		public DateTime updatedTime{get;set;}
	}
}
