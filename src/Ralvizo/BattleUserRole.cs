/*
 * User roles numbered 0 to 3: none, master, normal and AI.
 */
namespace Ralvizo {
    public enum BattleUserRole : int {
        None = 0,
        Master = 1,
        Normal = 2,
        Ai = 3,
    }
}
