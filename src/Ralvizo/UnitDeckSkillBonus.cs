/*
 * Deck skill bonus values 0 to 2: None, White and Red.
 */
namespace Ralvizo {
    public enum UnitDeckSkillBonus : int {
        None = 0,
        White = 1,
        Red = 2,
    }
}
