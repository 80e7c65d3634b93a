/*
 * Response with only an empty public constructor beyond AppResBase.
 */
namespace Ralvizo {
    [MsgpackTypemap]
	public class RemoveUserFromRoomRes : AppResBase {
        public RemoveUserFromRoomRes() {}
	}
}
