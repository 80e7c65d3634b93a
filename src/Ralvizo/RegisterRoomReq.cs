/*
 * Request with user, room and guild ids plus a short room type.
 */
using Lorroren.Http;

namespace Ralvizo {
	public class RegisterRoomReq : ReqBase  {
		public int userId;
		public int roomId;
		public int guildDataId;
		public short roomType;
	}
}
