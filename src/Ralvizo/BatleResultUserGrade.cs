/*
 * Grades S to D numbered 1 to 5, where a lower number is a higher grade, and None at 0.
 */
namespace Ralvizo {
    public enum BatleResultUserGrade : int {
        None = 0,
        S = 1,
        A = 2,
        B = 3,
        C = 4,
        D = 5,
    }
}
