/*
 * Response carrying a single event info master id.
 */
using Ralvizo;

namespace Ralvizo {
    [MsgpackTypemap]
	public class EventInfoUserDataSelectRes : AppResBase {
		public int eventInfoMstId;
	}
}
