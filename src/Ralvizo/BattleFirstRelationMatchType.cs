/*
 * First relation match kinds numbered 0 to 2: none, private and online.
 */
namespace Ralvizo {
    public enum BattleFirstRelationMatchType : int {
        None = 0,
        Private = 1,
        Online = 2,
    }
}
