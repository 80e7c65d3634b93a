/*
 * Tutorial categories numbered 0 to 2: none, first battle and solo battle.
 */
namespace Ralvizo {
    public enum BattleTutorialCategory : int {
        None = 0,
        FirstBattle = 1,
        SoloBattle = 2,
    }
}
