/*
 * Response to the RTT stats create request, with a single isSuccess flag.
 */
namespace Ralvizo
{
	[MsgpackTypemapAttribute]
	public class BattlePhotonRttStatsCreateRes : AppResBase
	{
		public bool	isSuccess;
	}
}
