/*
 * Holds one item reward from a battle result for a user, naming the reward type and the item id.
 * It derives from AppRecordBase but, unlike the master records, has no Table or PrimaryKey
 * attribute.
 */
using System;
using SQLite4Unity3d;
using Ralvizo;

/// <summary>
/// バトル結果報酬情報（アイテム、タイトル、称号、勇者証ID）テーブル
/// </summary>
public class BattleResultRewardItemDataRecord : AppRecordBase {
	/// <summary>PK</summary>
	public int id { get; set; }

	/// <summary>バトルデータID</summary>
	public int battleDataId { get; set; }

	/// <summary>ユーザID</summary>
	public int userId { get; set; }

	/// <summary>報酬種別</summary>
	public int rewardType { get; set; }

	/// <summary>マスタアイテムID</summary>
	public int itemId { get; set; }

	public DateTime createdTime { get; set; }

	public DateTime updatedTime { get; set; }
}
