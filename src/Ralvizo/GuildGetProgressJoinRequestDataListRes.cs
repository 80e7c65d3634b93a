/*
 * Response with a join status, an array of guild infos and guild user infos.
 */
namespace Ralvizo {
    [MsgpackTypemap]
	public class GuildGetProgressJoinRequestDataListRes : AppResBase {
    	public GuildCode.JoinStatus guildJoinStatus;
		public GuildInfo[] guildInfoList;
		public GuildUserInfo[] guildUserInfoList;
	}
}
