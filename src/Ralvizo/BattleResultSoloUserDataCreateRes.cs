/*
 * Response with a success flag and a solo user history record.
 */
namespace Ralvizo {
    [MsgpackTypemap]
	public class BattleResultSoloUserDataCreateRes : AppResBase {
		public bool isSuccess;
		public BattleSoloUserHistoryDataRecord battleSoloUserHistoryData;
	}
}
