/*
 * Response extending AppResBase with an array of common resource master records.
 */
namespace Ralvizo {
    [MsgpackTypemap]
	public class CommonResourceMstListRes : AppResBase {
		public CommonResourceMstRecord[] commonResourceMstList;
	}
}
