/*
 * Response carrying the battle reward probability master rows as an array.
 */
namespace Ralvizo
{
    [MsgpackTypemapAttribute]
    public class BattleRewardProbabilityMstRes : AppResBase
    {
        public BattleRewardProbabilityMstRecord[] battleRewardProbabilityMstList;
	}
}
