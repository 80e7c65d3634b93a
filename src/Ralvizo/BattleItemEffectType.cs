/*
 * Item effect kinds: none, recovery and time.
 */
namespace Ralvizo {
    public enum BattleItemEffectType : int {
        None = 0,
        Recovery = 1,
        Time = 2,
    }
}
