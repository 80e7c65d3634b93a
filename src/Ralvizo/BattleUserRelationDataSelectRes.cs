/*
 * Response extending AppResBase with an array of battle user relation records.
 */
namespace Ralvizo {
    [MsgpackTypemap]
	public class BattleUserRelationDataSelectRes : AppResBase {
		public BattleUserRelationDataRecord[] battleUserRelationDataList;
	}
}
