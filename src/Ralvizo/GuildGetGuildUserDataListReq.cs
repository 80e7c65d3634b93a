/*
 * Request selecting one guild's member list by guild data id.
 */
using Lorroren.Http;

namespace Ralvizo {
	public class GuildGetGuildUserDataListReq : ReqBase {
		public int guildDataId;
	}
}
