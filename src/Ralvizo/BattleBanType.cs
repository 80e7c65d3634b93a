/*
 * Battle ban kinds; MatchingOnly is 10, which leaves 2 to 9 unused.
 */
namespace Ralvizo {
    public enum BattleBanType : int {
        None = 0,
        All = 1,
        MatchingOnly = 10,
    }
}
