/*
 * Tutorial steps are keyed by hundreds: each StepN is N × 100 and its sub-steps follow it, so
 * integer division by 100 gives the step, for example KillEnemy 203 / 100 = 2 for Step2.
 */
namespace Ralvizo {
    public enum BattleTutorialStepType : int {
        None = 0,
        Step1 = 100,
        HowToMove = 101,
        ThroughTheBed = 102,
        DoubleJump = 103,
        AimTheGoal = 104,
        Step2 = 200,
        HowToAttack1 = 201,
        HowToAttack2 = 202,
        KillEnemy = 203,
        AttackDown1 = 204,
        UseSkill = 205,
        Step3 = 300,
        ItemBox = 301,
        HowToUseItem = 302,
        HowToUseItem2 = 303,
        Step4 = 400,
        ItemBoxStep4 = 401,
        HowToUseItemStep4 = 402,
        HowToUseItemStep4_2 = 403,
        Step5 = 500,
        Trap = 501,
        Step6 = 600,
        BattleRuleKillAllEnemy = 601,
        Step7 = 700,
        BattleRuleTeam = 701,
        ItemRandom = 702,
        SaddenDeath = 703,
        Step8 = 800,
        BattleRuleBossBattle = 801,
        Step9 = 900,
        BattleRuleColosseum = 901,
        /// <summary>
        /// Sentinel is 1000, above every step value; 1000 / 100 = 10 falls past Step9.
        /// </summary>
        Sentinel = 1000,
    }
}
