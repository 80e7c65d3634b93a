/*
 * Deck display modes 1 to 4 for party and private matches, as master or sub, with None at 0.
 */
namespace Ralvizo {
    public enum BattleDeckDisplayMode : int {
        None = 0,
        PartyMatchMaster = 1,
        PartyMatchSub = 2,
        PrivateMatchMaster = 3,
        PrivateMatchSub = 4,
    }
}
