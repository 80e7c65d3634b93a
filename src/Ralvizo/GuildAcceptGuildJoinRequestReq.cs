/*
 * Request accepting a guild join request by its integer id.
 */
using Lorroren.Http;

namespace Ralvizo {
	public class GuildAcceptGuildJoinRequestReq : ReqBase {
		public int guildJoinRequestDataId;
	}
}
