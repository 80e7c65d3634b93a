/*
 * Shares the names of 0 to 4 with MatchingStatus, but 5 is BattleReady here and FreeMatchingEntry
 * there.
 */
namespace Ralvizo {
    public enum PartyMatchingStatus : int {
        None = 0,
        FriendMatchingEntry = 1,
        FriendMatchingComplete = 2,
        PartyMatchingEntry = 3,
        PartyMatchingComplete = 4,
        BattleReady = 5,
    }
}
