/*
 * Disqualified flag as an int enum: No is 0 and Yes is 1.
 */
namespace Ralvizo {
    public enum BattleDisqualifiedFlgType : int {
        No = 0,
        Yes = 1,
    }
}
