/*
 * Response returning an array of guild user infos.
 */
namespace Ralvizo {
    [MsgpackTypemap]
	public class GuildGetGuildUserDataListRes : AppResBase {
		public GuildUserInfo[] guildUserInfoList;
	}
}
