/*
 * Response extending AppResBase with an array of colosseum class master records.
 */
namespace Ralvizo {
    [MsgpackTypemap]
	public class ColosseumClassMstRes : AppResBase {
		public ColosseumClassMstRecord[] colosseumClassMstList;
	}
}
