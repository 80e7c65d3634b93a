/*
 * Request naming one target user id for sub-master appointment.
 */
using Lorroren.Http;

namespace Ralvizo {
	public class GuildAppointRoleSubMasterReq : ReqBase {
		public int targetUserId;
	}
}
