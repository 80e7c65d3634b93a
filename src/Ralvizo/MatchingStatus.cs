/*
 * Matching statuses numbered 0 to 16 with no gaps: Entry and Complete pairs at 1 to 6 for friend,
 * party and free matching, then battle setup and play through BattleEnded.
 */
namespace Ralvizo {
    public enum MatchingStatus : int {
        None = 0,
        FriendMatchingEntry = 1,
        FriendMatchingComplete = 2,
        PartyMatchingEntry = 3,
        PartyMatchingComplete = 4,
        FreeMatchingEntry = 5,
        FreeMatchingComplete = 6,
        PlayerReady = 7,
        BeforeCreateBattleData = 8,
        CreateBattleData = 9,
        CreateBattleDataComplete = 10,
        BattleDataDownloadCompete = 11,
        BattleStarted = 12,
        BattleBeforeCreateUnit = 13,
        BattleAfterCreateUnit = 14,
        BattlePlaying = 15,
        BattleEnded = 16,
    }
}
