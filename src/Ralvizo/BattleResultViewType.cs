/*
 * Result view kinds: 0 to 5 for private, free and colosseum battles, and 6 to 17 for solo results.
 */
namespace Ralvizo {
    public enum BattleResultViewType : int {
        PrivateTeamBattle = 0,
        PrivateBattleRoyal = 1,
        FreeBattle = 2,
        FreeBattleRoyal = 3,
        ColosseumNormalBattle = 4,
        ColosseumEventBattle = 5,
        /// <summary>
        /// Solo views come in blocks of three, FirstClear, Clear and Fail; for example (14 - 6) % 3
        /// = 2 marks SoloTeamBattleFail as a Fail entry.
        /// </summary>
        SoloFirstClear = 6,
        SoloClear = 7,
        SoloFail = 8,
        SoloGoalBattleFirstClear = 9,
        SoloGoalBattleClear = 10,
        SoloGoalBattleFail = 11,
        SoloTeamBattleFirstClear = 12,
        SoloTeamBattleClear = 13,
        SoloTeamBattleFail = 14,
        SoloBattleRoyalFirstClear = 15,
        SoloBattleRoyalClear = 16,
        SoloBattleRoyalFail = 17,
    }
}
