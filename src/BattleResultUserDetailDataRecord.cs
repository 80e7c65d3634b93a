using System;
using SQLite4Unity3d;

/// <summary>
/// バトル結果ユーザー詳細テーブル
/// </summary>
public class BattleResultUserDetailDataRecord {
	/// <summary>PK</summary>
	public int id { get; set; }

	/// <summary>バトルデータID</summary>
	public int battleDataId { get; set; }

	/// <summary>ユーザID</summary>
	public int userId { get; set; }

	/// <summary>相手ユーザID</summary>
	public int enemyUserId { get; set; }

	/// <summary>撃破数</summary>
	public int killCount { get; set; }

	/// <summary>作成日時</summary>
	public DateTime createdTime { get; set; }

	/// <summary>更新日時</summary>
	public DateTime updatedTime { get; set; }
}
