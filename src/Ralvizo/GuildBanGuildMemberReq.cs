/*
 * Request naming one user id to ban from a guild.
 */
using Lorroren.Http;

namespace Ralvizo {
	public class GuildBanGuildMemberReq : ReqBase {
		public int banUserId;
	}
}
