/*
 * Maps a battle master row keyed by battleMstId. It holds the stage, time limit, format and rule
 * codes, cost, reward and tip references, a description, and the DateTime window from startTime to
 * endTime.
 */
using System;
using SQLite4Unity3d;
using Ralvizo;

[Table(Common.TABLE_NAME_BATTLE_MST)]
public class BattleMstRecord : AppRecordBase
{
	[PrimaryKey]
	public int battleMstId                       { get; set; }

	public int stageMstId                        { get; set; }

	public int limitTime                         { get; set; }

	public int format                            { get; set; }

	public int ruleType                          { get; set; }

	public int cost                              { get; set; }

	/// <summary>
	/// Has the same name and type as the key of BattleRewardMstRecord, just as battleTipMstId below
	/// matches the key of BattleTipMstRecord.
	/// </summary>
	public int battleRewardMstId                 { get; set; }

	public int battleRewardCountSetId            { get; set; }

	public int battleTipMstId                    { get; set; }

	public string description                    { get; set; }

	public DateTime startTime                     { get; set; }

	public DateTime endTime                       { get; set; }

	public DateTime createdTime                   { get; set; }

	public DateTime updatedTime                   { get; set; }
}
