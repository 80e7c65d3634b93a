/*
 * Result subjects numbered 0 to 4: none, kill, death, damage and point.
 */
namespace Ralvizo {
    public enum BatleResultUserSubject : int {
        None = 0,
        Kill = 1,
        Death = 2,
        Damage = 3,
        Point = 4,
    }
}
