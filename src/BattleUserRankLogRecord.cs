using SQLite4Unity3d;

/// <summary>
/// バトルユーザランクログテーブル
/// </summary>
public class BattleUserRankLogRecord {
	/// <summary>ユーザID</summary>
	public int userId { get; set; }

	/// <summary>バトル前ユーザランク</summary>
	public int beforeUserRank { get; set; }

	/// <summary>バトル前ユーザ経験値</summary>
	public int beforeUserExp { get; set; }

	/// <summary>バトル後ユーザランク</summary>
	public int afterUserRank { get; set; }

	/// <summary>バトル後ユーザ経験値</summary>
	public int afterUserExp { get; set; }
}
