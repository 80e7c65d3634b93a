/*
 * Request with room id, user id and new room name string.
 */
using Lorroren.Http;

namespace Ralvizo {
	public class ChangeRoomNameReq : ReqBase {
		public int roomId;
		public int userId;
		public string roomName;
	}
}
