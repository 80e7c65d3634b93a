/*
 * Battle parameters numbered 1 to 4, None at 0.
 */
namespace Ralvizo {
    public enum BattleParameterType : int {
        None = 0,
        Atk = 1,
        Def = 2,
        Pow = 3,
        Jump = 4,
    }
}
