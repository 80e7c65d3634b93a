/*
 * Group kinds numbered 0 to 3, None at 0.
 */
namespace Ralvizo {
    public enum GroupType : int {
        None = 0,
        List = 1,
        Ability = 2,
        Skill = 3,
    }
}
