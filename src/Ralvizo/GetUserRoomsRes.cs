/*
 * Response returning an array of chat room records.
 */
namespace Ralvizo {
    [MsgpackTypemap]
	public class GetUserRoomsRes : AppResBase {
        public ChatRoomDataRecord[] rooms;
	}
}
