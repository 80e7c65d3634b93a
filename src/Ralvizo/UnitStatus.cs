/*
 * Unit statuses: none, merge and sell.
 */
namespace Ralvizo {
    public enum UnitStatus : int {
        None = 0,
        Merge = 1,
        Sell = 2,
    }
}
