/*
 * Categories numbered 0 to 7, plus Other at 99.
 */
namespace Ralvizo {
    public enum CategoryType : int {
        None = 0,
        Power = 1,
        Evolution = 2,
        Tasu = 3,
        SpecialSkill = 4,
        Lack = 5,
        SealedStone = 6,
        Expend = 7,
        Other = 99,
    }
}
