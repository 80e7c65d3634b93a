using System;
using SQLite4Unity3d;


namespace Ralvizo
{
	/// <summary>ユーザーデータ用データ構造</summary>
    [SQLite4Unity3d.Table("UserData")]
    public class UserDataRecord : AppRecordBase
    {
		///<summary>ユーザーID</summary>
        [SQLite4Unity3d.PrimaryKey]
		public int userId{get;set;}
		///<summary>ユーザー名</summary>
		public string name{get;set;}
		///<summary>ユーザー名（小文字）</summary>
		public string nameLowerCase{get;set;}
		///<summary>ゲームに入っているかどうかフラグ</summary>
		public int gameStatus{get;set;}
		///<summary>ゲームマスターかどうかフラグ</summary>
		public int isGameMaster{get;set;}
		///<summary>コメント</summary>
		public string comment{get;set;}
		///<summary>レベル</summary>
		public int level{get;set;}
		///<summary>レベルランク</summary>
		public int rank{get;set;}
		///<summary>経験値</summary>
		public int exp{get;set;}
		///<summary>スタミナ</summary>
		public int stamina{get;set;}
		///<summary>スタミナ更新時間</summary>
		public DateTime staminaUpdatedTime{get;set;}
		///<summary>ゲーム内通貨（ゴールド）</summary>
		public int gold{get;set;}
		///<summary>ゲーム内有料通貨（メダル）</summary>
		public int medal{get;set;}
		///<summary>ゲーム内現金通貨（コイン）</summary>
		public int currentCoin{get;set;}
		///<summary>アイコンのユニットマスタID</summary>
		public int unitMstId{get;set;}
		///<summary>アイコンのユーザユニットデータID</summary>
		public int userUnitDataId{get;set;}
		///<summary>最大所持ユニット数</summary>
		public int maxUnit{get;set;}
		///<summary>最大フレンド数</summary>
		public int maxFriend{get;set;}
		///<summary>最終ログイン日時(年月日時分秒)</summary>
		public DateTime lastLoginTime{get;set;}
		///<summary>最終ログイン日時(年月日)</summary>
		public DateTime lastLoginDate{get;set;}
		///<summary>BANの状態</summary>
		public int banType{get;set;}
		///<summary>BAN解除予定日時</summary>
		public DateTime banExpireTime{get;set;}
		///<summary>作成日時</summary>
		public DateTime createdTime{get;set;}
		///<summary>更新日時</summary>
		public DateTime updatedTime{get;set;}
	}
}
