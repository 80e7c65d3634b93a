/*
 * Response with a join request id and the resulting guild join status.
 */
namespace Ralvizo {
    [MsgpackTypemap]
	public class GuildCancelGuildJoinRequestRes : AppResBase {
		public int guildJoinRequestDataId;
		public GuildCode.JoinStatus guildJoinStatus;
	}
}
