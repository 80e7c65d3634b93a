/*
 * Unit sort kind: Group is 0 and Sort is 1.
 */
namespace Ralvizo {
    public enum UnitSortType : int {
        Group = 0,
        Sort = 1,
    }
}
