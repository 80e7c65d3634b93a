using SQLite4Unity3d;

/// <summary>
/// バトル結果（ソロ）初回クリア報酬テーブル
/// </summary>
public class BattleResultSoloFirstClearRewardDataRecord {
	/// <summary>PK</summary>
	public int id { get; set; }

	/// <summary>バトルデータID</summary>
	public int battleDataId { get; set; }

	/// <summary>ユーザID</summary>
	public int userId { get; set; }

	/// <summary>報酬種別(1:勇者証、2:上記以外）</summary>
	public int rewardType { get; set; }

	/// <summary>マスタアイテムID</summary>
	public int itemId { get; set; }

	/// <summary>数量</summary>
	public int count { get; set; }
}
