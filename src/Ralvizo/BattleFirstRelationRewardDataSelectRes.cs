/*
 * Response extending AppResBase with an array of battle first relation reward records.
 */
namespace Ralvizo {
    [MsgpackTypemap]
	public class BattleFirstRelationRewardDataSelectRes : AppResBase {
		public BattleFirstRelationRewardDataRecord[] battleFirstRelationRewardDataList;
	}
}
