/*
 * Maps one reward of a solo battle as a reward type, item id and count. Because battleSoloMstId is
 * not the key, one battle can have several rewards.
 */
using SQLite4Unity3d;
using Ralvizo;

[Table(Common.TABLE_NAME_BATTLE_SOLO_REWARD_MST)]
public class BattleSoloRewardMstRecord : AppRecordBase
{
	[PrimaryKey]
	public int id                                { get; set; }

	public int battleSoloMstId                   { get; set; }

	public int rewardType                        { get; set; }

	public int itemId                            { get; set; }

	public int count                             { get; set; }
}
