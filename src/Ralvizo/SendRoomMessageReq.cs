/*
 * Request sending one chat message record to a room.
 */
using Lorroren.Http;

namespace Ralvizo {
	public class SendRoomMessageReq : ReqBase {
		public ChatMessageDataRecord chatMessageDataRecord;
	}
}
