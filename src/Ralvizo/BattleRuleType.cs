/*
 * Rule types 1 to 4 with None at 0, and DebugCpu set far apart at 10001.
 */
namespace Ralvizo {
    public enum BattleRuleType : int {
        None = 0,
        TeamBattle = 1,
        BattleRoyal = 2,
        TeamStock = 3,
        Conquest = 4,
        DebugCpu = 10001,
    }
}
