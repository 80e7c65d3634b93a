/*
 * Response type adding no fields to AppResBase.
 */
namespace Ralvizo {
    [MsgpackTypemap]
	public class UnregisterRoomByBlockUserRes : AppResBase  {
	}
}
