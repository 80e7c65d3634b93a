/*
 * Holds one reward from a battle result that is stored as a count for a numbered reward type
 * instead of an item id. For example, rewardType 4 with count 120 means 120 experience under the
 * codes listed below.
 */
using System;
using SQLite4Unity3d;
using Ralvizo;

/// <summary>
/// バトル結果報酬情報（その他報酬）テーブル
/// </summary>
public class BattleResultRewardItemExDataRecord : AppRecordBase {
	/// <summary>PK</summary>
	public int id { get; set; }

	/// <summary>バトルデータID</summary>
	public int battleDataId { get; set; }

	/// <summary>ユーザID</summary>
	public int userId { get; set; }

	/// <summary>
	/// 報酬種別
	/// (1:タイトル、2:称号、3:勇者証、4:経験値、5:ゲーム内通貨、6:魔法石、7:控え室背景、8:装備アイテム強化素材、9:バトルアイテム、10:魔法石1枚、11:魔法石10枚)
	/// </summary>
	public int rewardType { get; set; }

	/// <summary>数量</summary>
	public int count { get; set; }

	public DateTime createdTime { get; set; }

	public DateTime updatedTime { get; set; }
}
