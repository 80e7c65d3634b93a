/*
 * Response extending AppResBase with an array of user detail battle result records.
 */
namespace Ralvizo {
    [MsgpackTypemap]
	public class BattleResultUserDetailDataSelectRes : AppResBase {
		public BattleResultUserDetailDataRecord[] battleResultUserDetailDataList;
	}
}
