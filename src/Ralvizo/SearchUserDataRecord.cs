/*
 * Holds one user's profile as a search result. It has the same account, currency, stamina and ban
 * fields as UserDataRecord, without lastLoginDate. It adds three fields labelled "live": unit
 * level, relationship and colosseum class id. Unlike the table records in this namespace, it
 * carries no SQLite Table or PrimaryKey attribute.
 */
using System;

namespace Ralvizo
{
    /// <summary>
    /// Plain get/set properties with no logic. A field left unset keeps the C# default:
    /// DateTime.MinValue for times, null for strings and 0 for ints. Readers must tell those
    /// defaults apart from real values, and relationship is a string, unlike the int kizuna values
    /// in the merge masters.
    /// </summary>
    public class SearchUserDataRecord : AppRecordBase
    {
		///<summary>ユーザーID</summary>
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
		///<summary>BANの状態</summary>
		public int banType{get;set;}
		///<summary>BAN解除予定日時</summary>
		public DateTime banExpireTime{get;set;}
		///<summary>作成日時</summary>
		public DateTime createdTime{get;set;}
		///<summary>更新日時</summary>
		public DateTime updatedTime{get;set;}
		///<summary>ライブ：ユニットレベル</summary>
		public int unitLevel{get;set;}
		///<summary>ライブ：キズナ</summary>
		public string relationship{get;set;}
		///<summary>ライブ：コロシアムユニットクラスマスタID</summary>
		public int colosseumClassMstId{get;set;}
	}
}
