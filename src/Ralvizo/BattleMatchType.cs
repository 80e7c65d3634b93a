/*
 * Match types numbered 0 to 5, None at 0.
 */
namespace Ralvizo {
    public enum BattleMatchType : int {
        None = 0,
        Quick = 1,
        Party = 2,
        Private = 3,
        Solo = 4,
        Guide = 5,
    }
}
