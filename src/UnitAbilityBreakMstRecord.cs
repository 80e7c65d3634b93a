/*
 * Maps a break-power ability keyed by abilityMstId, with an int addRate and display name and
 * description text.
 */
using SQLite4Unity3d;
using Ralvizo;

/// <summary>
/// 破壊力アップマスタのレコード
/// </summary>
[Table(Common.TABLE_NAME_UNIT_ABILITY_BREAK_MST)]
public class UnitAbilityBreakMstRecord : AppRecordBase
{
	[PrimaryKey]
	public int abilityMstId                      { get; set; }

	public int addRate                           { get; set; }

	public string abilityName                    { get; set; }

	public string description                    { get; set; }
}
