/*
 * Deck slots: None is 0, Main is 1, Sub1 is 2 and Sub2 is 3.
 */
namespace Ralvizo {
    public enum UnitDeckType : int {
        None = 0,
        Main = 1,
        Sub1 = 2,
        Sub2 = 3,
    }
}
