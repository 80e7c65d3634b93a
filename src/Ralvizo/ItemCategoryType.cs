/*
 * Shares 0 to 6 with CategoryType, but here 7 is GachaTicket where CategoryType has Expend; Other
 * stays at 99.
 */
namespace Ralvizo {
    public enum ItemCategoryType : int {
        None = 0,
        Power = 1,
        Evolution = 2,
        Tasu = 3,
        SpecialSkill = 4,
        Lack = 5,
        SealedStone = 6,
        GachaTicket = 7,
        Quest = 8,
        Drink = 9,
        Other = 99,
    }
}
