/*
 * Response returning a single match data record as result.
 */
namespace Ralvizo {
    [MsgpackTypemap]
	public class GroupMatchingRes : AppResBase {
		public MatchDataRecord result;
	}
}
