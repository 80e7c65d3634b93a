/*
 * Response returning the new guild id and guild join status.
 */
namespace Ralvizo {
    [MsgpackTypemap]
	public class GuildCreateGuildDataRes : AppResBase {
		public int guildDataId;
		public GuildCode.JoinStatus guildJoinStatus;
	}
}
