/*
 * Request selecting one guild by integer guild data id.
 */
using Lorroren.Http;

namespace Ralvizo {
	public class GuildGetGuildInfoReq : ReqBase  {
		public int guildDataId;
	}
}
