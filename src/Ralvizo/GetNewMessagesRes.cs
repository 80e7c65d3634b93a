/*
 * Response returning an array of chat message records.
 */
namespace Ralvizo {
    [MsgpackTypemap]
	public class GetNewMessagesRes : AppResBase {
        public ChatMessageDataRecord[] messages;
	}
} 
