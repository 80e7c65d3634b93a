/*
 * Serializable user statuses spaced 100 apart, with UnknownUserStatus at 999.
 */
namespace Lorroren.Login {
    [System.Serializable]
    public enum EUserStatus {
        NewUserStatus      = 100,
        NormalUserStatus   = 200,
        BannedUserStatus   = 300,
        UnknownUserStatus  = 999,
    }
}
