/*
 * Request naming the blocked target user id.
 */
using Lorroren.Http;

namespace Ralvizo {
	public class UnregisterRoomByBlockUserReq : ReqBase {
		public int targetUserId;
	}
}
