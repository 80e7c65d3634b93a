/*
 * Maps a named reward master row keyed by battleRewardMstId, with an int isView flag.
 */
using SQLite4Unity3d;
using Ralvizo;

[Table(Common.TABLE_NAME_BATTLE_REWARD_MST)]
public class BattleRewardMstRecord : AppRecordBase
{
	[PrimaryKey]
	public int battleRewardMstId                 { get; set; }

	public string name                           { get; set; }

	public int isView                            { get; set; }
}
