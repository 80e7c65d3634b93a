/*
 * Online battle kinds: Free is 0 and Colosseum is 1.
 */
namespace Ralvizo {
    public enum BattleOnlineType : int {
        Free = 0,
        Colosseum = 1,
    }
}
