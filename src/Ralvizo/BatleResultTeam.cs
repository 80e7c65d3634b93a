/*
 * Team result with Draw at 0, so an unset value reads as Draw.
 */
namespace Ralvizo {
    public enum BatleResultTeam : int {
        Draw = 0,
        Win = 1,
        Lose = 2,
    }
}
