/*
 * Response whose only payload is an isSuccess flag for an update.
 */
namespace Ralvizo
{
    [MsgpackTypemapAttribute]
	public class BattleDataUpdateRes : AppResBase
	{
		public bool	isSuccess;
	}
}
