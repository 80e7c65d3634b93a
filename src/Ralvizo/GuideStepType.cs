/*
 * Guide steps numbered 0 to 7 in listed order, from Start to BackHome.
 */
namespace Ralvizo {
    public enum GuideStepType : int {
        Start = 0,
        BattleTutorial = 1,
        Gacha = 2,
        UnitEdit = 3,
        Battle = 4,
        UnitMerge = 5,
        Mission = 6,
        BackHome = 7,
    }
}
