using System;
using SQLite4Unity3d;


namespace Ralvizo
{
	/// <summary>ユーザー個人戦パーティデータ用データ構造</summary>
    [SQLite4Unity3d.Table("SoloBattlePartyData")]
    public class SoloBattlePartyDataRecord : AppRecordBase
    {
		///<summary>個人戦パーティデータID</summary>
        [SQLite4Unity3d.PrimaryKey]
		public int soloBattlePartyDataId{get;set;}
		///<summary>ユーザー ID</summary>
		public int userId{get;set;}
		///<summary>パーティ番号</summary>
		public int partyNo{get;set;}
		///<summary>スロット番号</summary>
		public int slotNo{get;set;}
		///<summary>ユーザユニットデータ ID</summary>
		public int userUnitDataId{get;set;}
		///<summary>作成日時</summary>
		public DateTime createdTime{get;set;}
		///<summary>更新日時</summary>
		public DateTime updatedTime{get;set;}
	}

	/// <summary>ユーザー個人戦パーティローカルデータ用データ構造</summary>
    [SQLite4Unity3d.Table("SoloBattlePartyLocalData")]
	public class SoloBattlePartyLocalDataRecord : SoloBattlePartyDataRecord
	{

	}
}
