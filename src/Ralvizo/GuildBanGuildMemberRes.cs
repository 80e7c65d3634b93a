/*
 * Response returning the guild join status after the ban.
 */
namespace Ralvizo {
    [MsgpackTypemap]
	public class GuildBanGuildMemberRes : AppResBase {
		public GuildCode.JoinStatus guildJoinStatus;
	}
}
