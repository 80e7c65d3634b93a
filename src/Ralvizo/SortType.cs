/*
 * Sort order: None is 0, Asc is 1 and Desc is 2.
 */
namespace Ralvizo {
    public enum SortType : int {
        None = 0,
        Asc = 1,
        Desc = 2,
    }
}
