/*
 * Maps one CPU unit used in conquest battles, keyed by id. It links to its battle through
 * battleMstId and carries the stats that unit fights with.
 */
using SQLite4Unity3d;
using Ralvizo;

[Table(Common.TABLE_NAME_BATTLE_CONQUEST_CPU_UNIT_MST)]
public class BattleConquestCpuUnitMstRecord : AppRecordBase
{
	[PrimaryKey]
	public int id                                { get; set; }

	/// <summary>
	/// battleMstId is not a key here, so several CPU units can share one battle.
	/// </summary>
	public int battleMstId                       { get; set; }

	public int unitMstId                         { get; set; }

	public string name                           { get; set; }

	public int positionId                        { get; set; }

	public float size                            { get; set; }

	public int hp                                { get; set; }

	public float power                           { get; set; }

	public int attack                            { get; set; }

	public int defense                           { get; set; }

	public int breaks                            { get; set; }

	public int jump                              { get; set; }

	public float bounce                          { get; set; }

	public int skillLevel                        { get; set; }

	/// <summary>
	/// Has the same name and type as the key of BattleCpuMovePatternMstRecord.
	/// </summary>
	public int movePatternId                     { get; set; }
}
