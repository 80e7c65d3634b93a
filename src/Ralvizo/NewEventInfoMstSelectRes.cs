/*
 * Response returning an array of event info master records.
 */
using Ralvizo;

namespace Ralvizo {
    [MsgpackTypemap]
	public class NewEventInfoMstSelectRes : AppResBase {
		public EventInfoMstRecord[] eventInfoMstRecordList;
	}
}
