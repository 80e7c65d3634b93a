/*
 * Response extending AppResBase with an array of team battle result records.
 */
namespace Ralvizo {
    [MsgpackTypemap]
	public class BattleResultTeamDataSelectRes : AppResBase {
		public BattleResultTeamDataRecord[] battleResultTeamDataList;
	}
}
