/*
 * Detail subjects None, Kill and BeKilled, numbered 0 to 2.
 */
namespace Ralvizo {
    public enum BatleResultUserDetailSubject : int {
        None = 0,
        Kill = 1,
        BeKilled = 2,
    }
}
