/*
 * Response with the colosseum user record and a colosseum battle log record.
 */
namespace Ralvizo {
    [MsgpackTypemap]
	public class ColosseumAfterBattleUserDataRes : AppResBase {
		public ColosseumUserDataRecord colosseumUserData;
		public ColosseumUserBattleLogRecord colosseumUserBattleLogData;
	}
}
