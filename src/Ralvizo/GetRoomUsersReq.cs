/*
 * Request selecting one chat room by integer id.
 */
using Lorroren.Http;

namespace Ralvizo {
	public class GetRoomUsersReq : ReqBase {
		public int roomId;
	}
}
