/*
 * Sync codes numbered 0 to 3 for unit, player result, entry player and RTT data.
 */
namespace Ralvizo {
    public enum BattleSerializeSyncCode : int {
        UnitSync = 0,
        PlayerResultSync = 1,
        EntryPlayerSync = 2,
        PhotonRttSync = 3,
    }
}
