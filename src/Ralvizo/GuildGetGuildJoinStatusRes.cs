/*
 * Response returning a guild join status enum value.
 */
namespace Ralvizo {
    [MsgpackTypemap]
	public class GuildGetGuildJoinStatusRes : AppResBase {
		public GuildCode.JoinStatus guildJoinStatus;
	}
}
