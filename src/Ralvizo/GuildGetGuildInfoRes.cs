/*
 * Response with one guild record and an array of guild user records.
 */
namespace Ralvizo {
    [MsgpackTypemap]
	public class GuildGetGuildInfoRes : AppResBase  {
		public GuildDataRecord guildData;
		public GuildUserDataRecord[] guildUserDataList;
	}
}
