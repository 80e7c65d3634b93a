/*
 * Response returning the guild join status after delegation.
 */
namespace Ralvizo {
    [MsgpackTypemap]
	public class GuildDelegateRoleMasterRes : AppResBase {
		public GuildCode.JoinStatus guildJoinStatus;
	}
}
