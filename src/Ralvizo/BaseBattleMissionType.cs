/*
 * Mission outcomes: Clear is 0 and Fail is 1.
 */
namespace Ralvizo {
    public enum BaseBattleMissionType : int {
        Clear = 0,
        Fail = 1,
    }
}
