/*
 * Merge status groups numbered 0 to 5.
 */
namespace Ralvizo {
    public enum MergeStatusGroup : int {
        UnitMerge = 0,
        TasAtk = 1,
        TasDef = 2,
        TasPow = 3,
        Skill = 4,
        Luck = 5,
    }
}
