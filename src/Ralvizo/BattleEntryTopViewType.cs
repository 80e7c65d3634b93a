/*
 * Entry top view kinds: Held is 0 and DuringTheDay is 1.
 */
namespace Ralvizo {
    public enum BattleEntryTopViewType : int {
        Held = 0,
        DuringTheDay = 1,
    }
}
