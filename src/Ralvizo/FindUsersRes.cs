/*
 * Response returning an array of chat users.
 */
namespace Ralvizo {
    [MsgpackTypemap]
	public class FindUsersRes : AppResBase {
        public ChatUser[] users;
	}
}
