/*
 * Response extending AppResBase with a single colosseum user record.
 */
namespace Ralvizo {
    [MsgpackTypemap]
	public class ColosseumUserDataRecordRes : AppResBase {
		public ColosseumUserDataRecord colosseumUserData;
	}
}
