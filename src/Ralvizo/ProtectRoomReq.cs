/*
 * Request with room id, user id and integer protect value.
 */
using Lorroren.Http;

namespace Ralvizo {
	public class ProtectRoomReq : ReqBase {
		public int roomId;
		public int userId;
		public int protect;
	}
}
