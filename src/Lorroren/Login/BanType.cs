/*
 * Ban kinds; All is 255, which leaves values 2 to 254 unused.
 */
namespace Lorroren.Login {
    public enum BanType {
        None,
        CannotLogin,
        All = 255,
    }
}
