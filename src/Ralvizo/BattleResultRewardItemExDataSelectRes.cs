/*
 * Response with an existence flag and extended reward item records.
 */
namespace Ralvizo {
    [MsgpackTypemap]
	public class BattleResultRewardItemExDataSelectRes : AppResBase {
		public bool isExist;
		public BattleResultRewardItemExDataRecord[] battleResultRewardItemExDataList;
	}
}
