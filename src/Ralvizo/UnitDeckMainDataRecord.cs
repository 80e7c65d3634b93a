using System;
using SQLite4Unity3d;


namespace Ralvizo
{
	/// <summary>ユーザデッキメインデータ用データ構造</summary>
    [SQLite4Unity3d.Table("UnitDeckMainData")]
    public class UnitDeckMainDataRecord : AppRecordBase
    {
		///<summary>ユニットデッキメインデータID</summary>
        [SQLite4Unity3d.PrimaryKey]
		public int unitDeckMainDataId{get;set;}
		///<summary>ユーザID</summary>
		public int userId{get;set;}
		///<summary>ユーザユニットデータID</summary>
		public long userUnitDataId{get;set;}
		///<summary>デッキNo</summary>
		public int deckNo{get;set;}
		///<summary>作成日時</summary>
		public DateTime createdTime{get;set;}
		///<summary>更新日時</summary>
		public DateTime updatedTime{get;set;}
	}
}
