/*
 * Maps one situation-specific row of a CPU move pattern, found by movePatternId together with
 * situationId. The int columns with a Per suffix hold one value for each aiming or item choice.
 */
using SQLite4Unity3d;
using Ralvizo;

[Table(Common.TABLE_NAME_BATTLE_CPU_MOVE_PATTERN_DETAIL_MST)]
public class BattleCpuMovePatternDetailMstRecord : AppRecordBase
{
	[PrimaryKey]
	public int id                                { get; set; }

	public int movePatternId                     { get; set; }

	public int situationId                       { get; set; }

	public int stageCenterAimPer                 { get; set; }

	public int crisisUserAimPer                  { get; set; }

	public int nearUserAimPer                    { get; set; }

	public int nearUserFootAimPer                { get; set; }

	public int aboveAimPer                       { get; set; }

	public int useItemPer                        { get; set; }

	public int nearItemBoxAimPer                 { get; set; }
}
