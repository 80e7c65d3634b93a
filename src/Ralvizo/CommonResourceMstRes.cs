/*
 * Response extending AppResBase with a single common resource master record.
 */
namespace Ralvizo {
    [MsgpackTypemap]
	public class CommonResourceMstRes : AppResBase {
		public CommonResourceMstRecord commonResourceMst;
	}
}
