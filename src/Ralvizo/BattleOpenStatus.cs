/*
 * Open statuses numbered 0 to 2, Opening at 0.
 */
namespace Ralvizo {
    public enum BattleOpenStatus : int {
        Opening = 0,
        CommingSoon = 1,
        NonePlanned = 2,
    }
}
