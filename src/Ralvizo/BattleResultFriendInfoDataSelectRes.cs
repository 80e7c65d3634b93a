/*
 * Response bundling single user, user unit, colosseum, guild, friend and friend meter point log
 * records.
 */
namespace Ralvizo {
    [MsgpackTypemap]
	public class BattleResultFriendInfoDataSelectRes : AppResBase {
		public UserDataRecord userData;
		public UserUnitDataRecord userUnitData;
		public ColosseumUserDataRecord colosseumUserData;
		public GuildDataRecord guildData;
		public FriendDataRecord friendData;
		public FriendMeterPointDataLogRecord friendMeterPointData;
	}
}
