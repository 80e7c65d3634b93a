/*
 * Response extending AppResBase with an array of app version master records.
 */
namespace Ralvizo {
    [MsgpackTypemap]
	public class AppVersionMstListRes : AppResBase {
		public AppVersionMstRecord[] appVersionMstRecordList;
	}
}
