/*
 * Connect states numbered 0 to 2: normal, disconnect and reconnect.
 */
namespace Ralvizo {
    public enum BattleConnectStatusType : int {
        Normal = 0,
        Disconnect = 1,
        Reconnect = 2,
    }
}
