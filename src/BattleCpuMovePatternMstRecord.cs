/*
 * Maps the keyed header of a CPU move pattern with its float jump settings. Detail rows share its
 * movePatternId.
 */
using SQLite4Unity3d;
using Ralvizo;

[Table(Common.TABLE_NAME_BATTLE_CPU_MOVE_PATTERN_MST)]
public class BattleCpuMovePatternMstRecord : AppRecordBase
{
	[PrimaryKey]
	public int movePatternId                     { get; set; }

	public float jumpAccuracy                    { get; set; }

	public float jumpWaitMinSec                  { get; set; }

	public float jumpWaitMaxSec                  { get; set; }

	public float jumpMin                         { get; set; }

	public float jumpMax                         { get; set; }
}
