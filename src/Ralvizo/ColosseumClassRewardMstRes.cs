/*
 * Response extending AppResBase with an array of colosseum class reward master records.
 */
namespace Ralvizo {
    [MsgpackTypemap]
	public class ColosseumClassRewardMstRes : AppResBase {
		public ColosseumClassRewardMstRecord[] colosseumClassRewardMstList;
	}
}
