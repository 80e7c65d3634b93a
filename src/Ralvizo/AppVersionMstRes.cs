/*
 * Response extending AppResBase with a single app version master record.
 */
namespace Ralvizo {
    [MsgpackTypemap]
	public class AppVersionMstRes : AppResBase {
		public AppVersionMstRecord appVersionMstRecord;
	}
}
