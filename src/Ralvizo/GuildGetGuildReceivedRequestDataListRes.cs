/*
 * Response returning an array of join request user infos.
 */
namespace Ralvizo {
    [MsgpackTypemap]
	public class GuildGetGuildReceivedRequestDataListRes : AppResBase  {
		public GuildJoinRequestUserInfo[] guildJoinRequestUserInfoList;
	}
}
