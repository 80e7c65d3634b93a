/*
 * Matching settings response of integer limits, timeouts and counts, with the player division as
 * the only string.
 */
namespace Ralvizo {
    [MsgpackTypemap]
    public class MatchingParameterRes : AppResBase {
		public int maxRetryCount;
		public string playerDivision;
		public int playerSkill;
		public int timeLimit;
		public int openToQuickMatchTimeLimit;
		public int maxPlayers;
		public int matchingTimeout;
		public int baseRtt;
		public int matchingTimeLag;
    }
}
