/*
 * Response carrying the CPU move pattern master rows as an array.
 */
namespace Ralvizo
{
	[MsgpackTypemapAttribute]
	public class BattleCpuMovePatternMstRes : AppResBase
	{
		public BattleCpuMovePatternMstRecord[] battleCpuMovePatternMstList;
	}
}
