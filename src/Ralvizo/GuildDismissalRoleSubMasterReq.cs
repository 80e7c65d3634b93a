/*
 * Request naming one target user id for sub-master dismissal.
 */
using Lorroren.Http;

namespace Ralvizo {
	public class GuildDismissalRoleSubMasterReq : ReqBase {
		public int targetUserId;
	}
}
