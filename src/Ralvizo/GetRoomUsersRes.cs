/*
 * Response returning an array of chat users.
 */
namespace Ralvizo {
    [MsgpackTypemap]
	public class GetRoomUsersRes : AppResBase {
        public ChatUser[] users;
	}
}
