/*
 * Unit positions: the left team is 1 to 3 and the right team 4 to 6, so RightTeamTwo 5 - 3 = 2
 * gives its slot.
 */
namespace Ralvizo {
    public enum BattleUnitPosition : int {
        None = 0,
        LeftTeamOne = 1,
        LeftTeamTwo = 2,
        LeftTeamThree = 3,
        RightTeamOne = 4,
        RightTeamTwo = 5,
        RightTeamThree = 6,
    }
}
