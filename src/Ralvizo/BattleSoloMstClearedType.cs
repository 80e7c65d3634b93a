/*
 * Cleared flag: No is 0 and Yes is 1.
 */
namespace Ralvizo {
    public enum BattleSoloMstClearedType : int {
        No = 0,
        Yes = 1,
    }
}
