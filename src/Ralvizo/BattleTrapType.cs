/*
 * Trap kinds numbered 0 to 9 with no gaps, None at 0, Bomb through Thorn.
 */
namespace Ralvizo {
    public enum BattleTrapType : int {
        None = 0,
        Bomb = 1,
        Ice = 2,
        Burn = 3,
        Dark = 4,
        Slow = 5,
        Minimum = 6,
        DamageLaser = 7,
        Tornado = 8,
        Thorn = 9,
    }
}
