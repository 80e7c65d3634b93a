/*
 * Reward view flag: OK is 0 and NO is 1.
 */
namespace Ralvizo {
    public enum BattleRewardView : int {
        OK = 0,
        NO = 1,
    }
}
