/*
 * Response with the player's guild info and its member infos.
 */
namespace Ralvizo {
    [MsgpackTypemap]
	public class GuildGetMyGuildDataRes : AppResBase {
		public GuildInfo guildInfo;
		public GuildUserInfo[] guildUserInfoList;
	}
}
