/*
 * Request with user id and room id auto-properties for removal.
 */
using Lorroren.Http;

namespace Ralvizo {
	public class RemoveUserFromRoomReq : ReqBase {
		public RemoveUserFromRoomReq() {
		}
		
		public int userId { get; set; }
		public int roomId { get; set; }
	}
}
