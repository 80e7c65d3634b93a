/*
 * Tasu stats Atk, Def and Pow at 1 to 3, None at 0.
 */
namespace Ralvizo {
    public enum MergeTasuStatus : int {
        None = 0,
        Atk = 1,
        Def = 2,
        Pow = 3,
    }
}
