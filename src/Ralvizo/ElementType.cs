/*
 * Elements: Null at 0 and None at 99 are separate values, with Fire to Dark at 1 to 5.
 */
namespace Ralvizo {
    public enum ElementType : int {
        Null = 0,
        Fire = 1,
        Water = 2,
        Wind = 3,
        Light = 4,
        Dark = 5,
        None = 99,
    }
}
