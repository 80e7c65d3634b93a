/*
 * Achievement kinds numbered 0 to 7, None at 0.
 */
namespace Ralvizo {
    public enum AchievementType : int {
        None = 0,
        Tutorial = 1,
        SoloFire = 2,
        SoloWater = 3,
        SoloWind = 4,
        Rank = 5,
        FreeBattle = 6,
        ColosseumBattle = 7,
    }
}
