/*
 * Response holding one isClose flag about closure by maintenance.
 */
namespace Ralvizo
{
    [MsgpackTypemapAttribute]
	public class BattleIsCloseByMaintenanceRes : AppResBase
	{
		public bool	isClose;
	}
}
