/*
 * Battle item kinds numbered 0 to 10 with no gaps, None at 0, from HeartHalf to InfiniteJump.
 */
namespace Ralvizo {
    public enum BattleItemType : int {
        None = 0,
        HeartHalf = 1,
        HeartAll = 2,
        SuperStar = 3,
        StealthTransparency = 4,
        SuperMushrooms = 5,
        Skill = 6,
        FakeItemBox = 7,
        Lightning = 8,
        Warp = 9,
        InfiniteJump = 10,
    }
}
