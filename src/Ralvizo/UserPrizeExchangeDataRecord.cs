using System;
using SQLite4Unity3d;


namespace Ralvizo
{
	/// <summary>ユーザープレゼント交換データ用データ構造</summary>
    [SQLite4Unity3d.Table("UserPrizeExchangeData")]
    public class UserPrizeExchangeDataRecord : AppRecordBase
    {
		///<summary>プレゼント交換データID</summary>
        [SQLite4Unity3d.PrimaryKey]
		public int prizeDataId{get;set;}
		///<summary>ユーザー ID</summary>
		public int userId{get;set;}
		///<summary>プレゼント交換マスタID</summary>
		public int prizeExchangeMstId{get;set;}
		///<summary>交換取得済みの回数</summary>
		public int changedCnt{get;set;}
		///<summary>作成日時</summary>
		public DateTime createdTime{get;set;}
		///<summary>更新日時</summary>
		public DateTime updatedTime{get;set;}
	}
}
