/*
 * Response carrying the CPU move pattern detail master rows as an array.
 */
namespace Ralvizo
{
	[MsgpackTypemapAttribute]
	public class BattleCpuMovePatternDetailMstRes : AppResBase
	{
		public BattleCpuMovePatternDetailMstRecord[] battleCpuMovePatternDetailMstList;
	}
}
