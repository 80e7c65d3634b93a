/*
 * Request sending a chat room record and an array of user ids.
 */
using Lorroren.Http;

namespace Ralvizo {
	public class CreateRoomReq : ReqBase {
		public ChatRoomDataRecord room;
        public int []userIds;
	}
}
