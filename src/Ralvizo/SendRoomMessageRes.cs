/*
 * Response returning an array of chat message records.
 */
namespace Ralvizo {
    [MsgpackTypemap]
	public class SendRoomMessageRes : AppResBase {
        public ChatMessageDataRecord []messages;
	}
 }
