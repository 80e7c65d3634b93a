/*
 * Response with an existence flag, reward item records and the user's item records.
 */
namespace Ralvizo {
    [MsgpackTypemap]
	public class BattleResultRewardItemDataSelectRes : AppResBase {
		public bool isExist;
		public BattleResultRewardItemDataRecord[] battleResultRewardItemDataList;
		public UserItemDataRecord[] userItemDataRecordList;
	}
}
