/*
 * Guild top screen response; join status is a plain int here, while other guild responses use
 * GuildCode.JoinStatus.
 */
namespace Ralvizo {
    [MsgpackTypemap]
	public class GuildGetTopDataRes : AppResBase {
		public int guildJoinStatus;

		public GuildDataRecord myGuildData;

		public GuildUserDataRecord[] myGuildUserDataList;
		
		public GuildDataRecord[] requestGuildDataList;
		
		public GuildDataRecord[] recommendGuildDataList;
	}
}
