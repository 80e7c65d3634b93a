/*
 * Battle statuses numbered 0 to 4 in listed order, from BattleMatched to BattleRewarded.
 */
namespace Ralvizo {
    public enum BattleStatus : int {
        None = 0,
        BattleMatched = 1,
        BattleStart = 2,
        BattleEnd = 3,
        BattleRewarded = 4,
    }
}
