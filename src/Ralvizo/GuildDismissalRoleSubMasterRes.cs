/*
 * Response returning the guild join status after dismissal.
 */
namespace Ralvizo {
    [MsgpackTypemap]
	public class GuildDismissalRoleSubMasterRes : AppResBase {
		public GuildCode.JoinStatus guildJoinStatus;
	}
}
