/*
 * Request sending chat room ids, stage name and photonRoomId string.
 */
using Lorroren.Http;

namespace Ralvizo {
	public class SendInvitationMessageReq : ReqBase {
		public int[] chatRoomIds;
		public string stageName;
		public string photonRoomId;
	}
}
