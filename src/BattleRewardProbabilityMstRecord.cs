/*
 * Maps one candidate item of a battle reward, keyed by its own id. Several rows can share one
 * battleRewardMstId, each with its own int probability and priority.
 */
using SQLite4Unity3d;
using Ralvizo;

[Table(Common.TABLE_NAME_BATTLE_REWARD_PROBABILITY_MST)]
public class BattleRewardProbabilityMstRecord : AppRecordBase
{
	[PrimaryKey]
	public int id                                { get; set; }

	public int battleRewardMstId                 { get; set; }

	public int itemId                            { get; set; }

	public int probability                       { get; set; }

	public int priority                          { get; set; }
}
