/*
 * Request selecting a user's chat rooms by integer user id.
 */
using Lorroren.Http;

namespace Ralvizo {
	public class GetUserRoomsReq : ReqBase {
		public int userId;
	}
}
