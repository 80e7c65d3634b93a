/*
 * Ability kinds numbered 0 to 7 with no gaps, None at 0.
 */
namespace Ralvizo {
    public enum AbilityType : int {
        None = 0,
        TrapDurability = 1,
        TrapAttack = 2,
        ElementAttack = 3,
        ElementDefense = 4,
        Break = 5,
        ItemEffect = 6,
        ParameterUp = 7,
    }
}
