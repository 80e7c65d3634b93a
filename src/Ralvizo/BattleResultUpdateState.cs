/*
 * Result update scopes: none, team data and all data.
 */
namespace Ralvizo {
    public enum BattleResultUpdateState : int {
        None = 0,
        TeamData = 1,
        AllData = 2,
    }
}
