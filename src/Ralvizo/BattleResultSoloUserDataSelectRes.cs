/*
 * Response extending AppResBase with one solo user battle result record.
 */
namespace Ralvizo {
    [MsgpackTypemap]
	public class BattleResultSoloUserDataSelectRes : AppResBase {
		public BattleResultSoloUserDataRecord battleResultSoloUserData;
	}
}
