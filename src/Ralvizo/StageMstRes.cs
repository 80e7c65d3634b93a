/*
 * Response extending AppResBase with an array of stage master records.
 */
namespace Ralvizo {
    [MsgpackTypemap]
	public class StageMstRes : AppResBase {
		public StageMstRecord[] stageMstList;
	}
}
