/*
 * Request selecting one guild's received join requests by guild data id.
 */
using Lorroren.Http;

namespace Ralvizo {
	public class GuildGetGuildReceivedRequestDataListReq : ReqBase {
		public int guildDataId;
	}
}
