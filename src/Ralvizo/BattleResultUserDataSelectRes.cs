/*
 * Response extending AppResBase with an array of user battle result records.
 */
namespace Ralvizo {
    [MsgpackTypemap]
	public class BattleResultUserDataSelectRes : AppResBase {
		public BattleResultUserDataRecord[] battleResultUserDataList;
	}
}
