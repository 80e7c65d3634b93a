/*
 * Unit detail display modes numbered 0 to 3: current, init, max and mix.
 */
namespace Ralvizo {
    public enum UnitDetailDesplay : int {
        Current = 0,
        Init = 1,
        Max = 2,
        Mix = 3,
    }
}
