/*
 * Request naming one target user id for master role delegation.
 */
using Lorroren.Http;

namespace Ralvizo {
	public class GuildDelegateRoleMasterReq : ReqBase {
		public int targetUserId;
	}
}
