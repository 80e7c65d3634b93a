/*
 * Response with arrays of recommended guild infos and guild user infos.
 */
namespace Ralvizo {
    [MsgpackTypemap]
	public class GuildGetRecommendGuildDataListRes : AppResBase {
		public GuildInfo[] guildInfoList;
		public GuildUserInfo[] guildUserInfoList;
	}
}
