/*
 * Response returning a single chat room record after a rename.
 */
namespace Ralvizo {
    [MsgpackTypemap]
	public class ChangeRoomNameRes : AppResBase {
		public ChatRoomDataRecord room;
	}
}
