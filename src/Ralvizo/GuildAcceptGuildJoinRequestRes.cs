/*
 * Response with the join request id and resulting guild join status.
 */
namespace Ralvizo {
    [MsgpackTypemap]
	public class GuildAcceptGuildJoinRequestRes : AppResBase {
		public int guildJoinRequestDataId;
		public GuildCode.JoinStatus guildJoinStatus;
	}
}
