/*
 * Maps one participant of a battle, keyed by battleUserDataId and linked to the battle by
 * battleDataId. It holds team, position, role and deck number, plus flags that mark CPU, enemy and
 * boss players.
 */
using SQLite4Unity3d;
using Ralvizo;

[Table(Common.TABLE_NAME_BATTLE_USER_DATA)]
public class BattleUserDataRecord : AppRecordBase
{
	[PrimaryKey]
	public int battleUserDataId                  { get; set; }

	public int battleDataId                      { get; set; }

	public int userId                            { get; set; }

	public string userName                        { get; set; }

	public int teamId                            { get; set; }

	public int positionId                        { get; set; }

	public int userRole                          { get; set; }

	public int deckNo                            { get; set; }

	public bool isCpu                            { get; set; }

	public bool isEnemy                          { get; set; }

	public bool isBoss                           { get; set; }

	public int inflowChannel                     { get; set; }

	/// <summary>
	/// These times are strings, not DateTime, so callers receive them unparsed.
	/// </summary>
	public string createdTime                    { get; set; }

	public string updatedTime                    { get; set; }
}
