/*
 * Log levels 0 to 3, rising from None to Error.
 */
namespace Ralvizo {
    public enum BattleLogLevel : int {
        None = 0,
        Info = 1,
        Warn = 2,
        Error = 3,
    }
}
