/*
 * Response pairing a solo first-clear reward record, a category-clear reward record and user item
 * records.
 */
namespace Ralvizo {
    [MsgpackTypemap]
	public class BattleResultSoloFirstClearRewardDataRes : AppResBase {
		public BattleResultSoloFirstClearRewardDataRecord battleResultSoloFirstClearRewardDataRecord;
		public BattleResultSoloCategoryClearRewardDataRecord battleResultSoloCategoryClearRewardDataRecord;
		public UserItemDataRecord[] userItemDataRecordList;
	}
}
