/*
 * Inflow channels numbered 0 to 4, Unknown at 0.
 */
namespace Ralvizo {
    public enum InflowChannel : int {
        Unknown = 0,
        Top = 1,
        BattleTop = 2,
        Line = 3,
        Chat = 4,
    }
}
