/*
 * Maps the unit a user brought into one battle, keyed by battleUserUnitDataId. It holds the main
 * unit and two sub-unit slots by both user data id and master id, the skill with its level, size,
 * cool time, attack and power, and the unit's own stats.
 */
using SQLite4Unity3d;
using Ralvizo;

[Table(Common.TABLE_NAME_BATTLE_USER_UNIT_DATA)]
public class BattleUserUnitDataRecord : AppRecordBase
{
	[PrimaryKey]
	public int battleUserUnitDataId              { get; set; }

	public int battleDataId                      { get; set; }

	public int userId                            { get; set; }

	/// <summary>
	/// User unit data ids are long while master ids are int. The suffixes pair userSubUnitDataId1
	/// with subUnitMstId1 and userSubUnitDataId2 with subUnitMstId2.
	/// </summary>
	public long userUnitDataId                   { get; set; }

	public long userSubUnitDataId1               { get; set; }

	public long userSubUnitDataId2               { get; set; }

	public int unitMstId                         { get; set; }

	public int subUnitMstId1                     { get; set; }

	public int subUnitMstId2                     { get; set; }

	public int skillMstId                        { get; set; }

	public int unitLevel                         { get; set; }

	public int skillLevel                        { get; set; }

	public float skillSize                       { get; set; }

	public float skillCoolTime                   { get; set; }

	public int skillAttack                       { get; set; }

	public float skillPower                      { get; set; }

	public float unitSize                        { get; set; }

	public int element                           { get; set; }

	public int hp                                { get; set; }

	public float power                           { get; set; }

	public int attack                            { get; set; }

	public int defense                           { get; set; }

	public int breaks                            { get; set; }

	public int jump                              { get; set; }

	public float elementCorrection               { get; set; }

	public float bounce                          { get; set; }

	/// <summary>
	/// Has the same name and type as the key of BattleCpuMovePatternMstRecord, like the
	/// movePatternId in the CPU unit records.
	/// </summary>
	public int movePatternId                     { get; set; }

	public int lifePoint                         { get; set; }

	/// <summary>
	/// These times are strings, not DateTime.
	/// </summary>
	public string createdTime                    { get; set; }

	public string updatedTime                    { get; set; }
}
