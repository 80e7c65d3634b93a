/*
 * Unit group categories numbered 0 to 2.
 */
namespace Ralvizo {
    public enum UnitGroupCategory : int {
        Attribute = 0,
        Skill = 1,
        Ability = 2,
    }
}
