/*
 * Response extending AppResBase with an array of battle reward master records.
 */
namespace Ralvizo {
    [MsgpackTypemap]
	public class BattleRewardMstRes : AppResBase {
		public BattleRewardMstRecord[] battleRewardMstList;
	}
}
