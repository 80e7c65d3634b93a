/*
 * Tip kinds: none, matching tip and event info.
 */
namespace Ralvizo {
    public enum BattleTipType : int {
        None = 0,
        MatchingTip = 1,
        EventInfo = 2,
    }
}
