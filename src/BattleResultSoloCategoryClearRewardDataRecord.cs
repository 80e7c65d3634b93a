using SQLite4Unity3d;

/// <summary>
/// バトル結果（ソロ）カテゴリクリア報酬テーブル
/// </summary>
public class BattleResultSoloCategoryClearRewardDataRecord {
	/// <summary>PK</summary>
	public int id { get; set; }

	/// <summary>ユーザID</summary>
	public int userId { get; set; }

	/// <summary>カテゴリID</summary>
	public int categoryId { get; set; }

	/// <summary>バトルデータID</summary>
	public int battleDataId { get; set; }

	/// <summary>数量</summary>
	public int count { get; set; }
}
