/*
 * Request with user id and room id auto-properties for room invitation.
 */
using Lorroren.Http;

namespace Ralvizo {
	public class InviteUserToRoomReq : ReqBase {
		public InviteUserToRoomReq() {
		}
		
		public int userId { get; set; }
		public int roomId { get; set; }
	}
}
