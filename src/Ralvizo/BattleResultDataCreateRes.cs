/*
 * Response extending AppResBase with a success flag for a battle result create call.
 */
namespace Ralvizo {
    [MsgpackTypemap]
	public class BattleResultDataCreateRes : AppResBase {
		public bool isSuccess;
	}
}
