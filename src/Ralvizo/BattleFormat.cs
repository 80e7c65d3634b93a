/*
 * Battle formats numbered 0 to 4: none, free, colosseum, private and solo.
 */
namespace Ralvizo {
    public enum BattleFormat : int {
        None = 0,
        Free = 1,
        Colosseum = 2,
        Private = 3,
        Solo = 4,
    }
}
