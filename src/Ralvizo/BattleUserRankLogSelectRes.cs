/*
 * Response extending AppResBase with a single battle user rank log record.
 */
namespace Ralvizo {
    [MsgpackTypemap]
	public class BattleUserRankLogSelectRes : AppResBase {
		public BattleUserRankLogRecord battleUserRankLog;
	}
}
