/*
 * Request sending guild name, description and integer approval type.
 */
using Lorroren.Http;

namespace Ralvizo {
	public class GuildCreateGuildDataReq : ReqBase {
		public string guildName;
		public string guildDescription;
		public int guildApprovalType;
	}
}
