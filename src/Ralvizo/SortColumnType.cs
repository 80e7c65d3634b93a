/*
 * Sort columns: none, updated time and rarity.
 */
namespace Ralvizo {
    public enum SortColumnType : int {
        None = 0,
        UpdatedTime = 1,
        Rarity = 2,
    }
}
