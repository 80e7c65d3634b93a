/*
 * Teams: None is 0, LeftTeam is 1 and RightTeam is 2.
 */
namespace Ralvizo {
    public enum BattleTeam : int {
        None = 0,
        LeftTeam = 1,
        RightTeam = 2,
    }
}
