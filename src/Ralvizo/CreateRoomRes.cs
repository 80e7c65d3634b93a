/*
 * Response returning the created chat room record.
 */
namespace Ralvizo {
    [MsgpackTypemap]
	public class CreateRoomRes : AppResBase {
		public ChatRoomDataRecord room;
	}
 }
