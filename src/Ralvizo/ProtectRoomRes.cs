/*
 * Response returning the affected chat room record.
 */
namespace Ralvizo {
    [MsgpackTypemap]
	public class ProtectRoomRes : AppResBase {
		public ChatRoomDataRecord room;
	}
}
