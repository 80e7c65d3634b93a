/*
 * Skill kinds numbered 1 to 7, None at 0.
 */
namespace Ralvizo {
    public enum BattleSkillType : int {
        None = 0,
        Bomb = 1,
        Sonic = 2,
        Aura = 3,
        Meteor = 4,
        Laser = 5,
        Homing = 6,
        Flame = 7,
    }
}
