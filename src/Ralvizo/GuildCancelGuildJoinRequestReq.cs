/*
 * Request carrying the guild data id whose join request is cancelled.
 */
using Lorroren.Http;

namespace Ralvizo {
	public class GuildCancelGuildJoinRequestReq : ReqBase {
		public int guildDataId;
	}
}
