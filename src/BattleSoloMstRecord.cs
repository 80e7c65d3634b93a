/*
 * Maps one solo battle definition keyed by battleSoloMstId: its category and order, stage, limits,
 * rule and reward references, the battle that must come before it, and its clear conditions. Each
 * clear condition is a separate column, so one row can turn on several conditions at once.
 */
using SQLite4Unity3d;
using Ralvizo;

/// <summary>
/// ソロバトルマスタレコード
/// </summary>
[Table(Common.TABLE_NAME_BATTLE_SOLO_MST)]
public class BattleSoloMstRecord : AppRecordBase
{
	[PrimaryKey]
	public int battleSoloMstId                   { get; set; }

	/// <summary>
	/// Has the same name and type as BattleSoloCategoryMstRecord.categoryId, and categorySortNo
	/// below gives this battle's place within that category.
	/// </summary>
	public int categoryId                        { get; set; }

	public int categorySortNo                    { get; set; }

	public int stageMstId                        { get; set; }

	public int limitTime                         { get; set; }

	public int lifePoint                         { get; set; }

	/// <summary>チュートリアルタイプ、０以外の場合チュートリアル</summary>
	public int tutorialType                      { get; set; }

	public int ruleType                          { get; set; }

	public int clearRewardId                     { get; set; }

	public int rewardId                          { get; set; }

	public int cost                              { get; set; }

	/// <summary>
	/// Refers to battleSoloMstId, the key of this same table, so one solo battle can point to
	/// another.
	/// </summary>
	public int openConditionBattleSoloMstId      { get; set; }

	public string description                    { get; set; }

	public bool clearGoal                        { get; set; }

	public bool clearSurvival                    { get; set; }

	public bool clearKillAllEnemy                { get; set; }

	/// <summary>
	/// This clear column is an int, not a bool like the other clear columns.
	/// </summary>
	public int clearDamagePoint                  { get; set; }

	public bool clearBossHpZero                  { get; set; }

	public bool clearWin                         { get; set; }

	public string clearDescription               { get; set; }
}
