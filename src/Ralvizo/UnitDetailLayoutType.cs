/*
 * Unit detail layouts numbered 0 to 6, Normal at 0.
 */
namespace Ralvizo {
    public enum UnitDetailLayoutType : int {
        Normal = 0,
        Friend = 1,
        Gacha = 2,
        Evolution = 3,
        StoneChange = 4,
        Battle = 5,
        Hide = 6,
    }
}
