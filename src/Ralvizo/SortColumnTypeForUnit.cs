/*
 * Unit sort columns numbered 0 to 12 with no gaps; Rarity is 2, as in SortColumnType.
 */
namespace Ralvizo {
    public enum SortColumnTypeForUnit : int {
        None = 0,
        CreateTime = 1,
        Rarity = 2,
        Level = 3,
        Cost = 4,
        Hp = 5,
        Atk = 6,
        Def = 7,
        Pow = 8,
        Luck = 9,
        Type = 10,
        Element = 11,
        Jump = 12,
    }
}
