/*
 * Maps one first-relation reward entry, keyed by id. It links a user and an opponent user to the
 * battle that produced the reward, with the amount granted and the match type the reward applies
 * to.
 */
using System;
using SQLite4Unity3d;
using Ralvizo;

/// <summary>
/// 初絆報酬情報テーブル
/// </summary>
[Table(Common.TABLE_NAME_BATTLE_FIRST_RELATION_REWARD_DATA)]
public class BattleFirstRelationRewardDataRecord : AppRecordBase {
	/// <summary>PK</summary>
	[PrimaryKey]
	public int id                                { get; set; }

	/// <summary>ユーザID</summary>
	public int userId                            { get; set; }

	/// <summary>対戦ユーザID</summary>
	public int opponentUserId                    { get; set; }

	/// <summary>バトルデータID</summary>
	public int battleDataId                      { get; set; }

	/// <summary>獲得数</summary>
	public int rewardNum                         { get; set; }

	/// <summary>報酬対象マッチングタイプ</summary>
	public int rewardMatchType                   { get; set; }

	public DateTime createdTime                   { get; set; }

	public DateTime updatedTime                   { get; set; }
}
