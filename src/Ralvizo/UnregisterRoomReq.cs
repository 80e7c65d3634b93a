/*
 * Request with room id and user id for unregistering.
 */
using Lorroren.Http;

namespace Ralvizo {
	public class UnregisterRoomReq : ReqBase {
		public int roomId;
        public int userId;
	}
}
