/*
 * Response returning an array of chat message records for a room.
 */
namespace Ralvizo {
    [MsgpackTypemap]
	public class GetRoomMessagesRes : AppResBase {
        public ChatMessageDataRecord[] messages;
	}
}
