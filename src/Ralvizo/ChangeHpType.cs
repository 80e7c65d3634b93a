/*
 * Values 1 to 15 form blocks of five targets with suffix 0, 1 and Full; for 13, (13 - 1) / 5 = 2
 * is the Full block and (13 - 1) % 5 = 2 is MyTeam.
 */
namespace Ralvizo {
    public enum ChangeHpType : int {
        None = 0,
        Myself0 = 1,
        Target0 = 2,
        MyTeam0 = 3,
        Opponent0 = 4,
        Enemy0 = 5,
        Myself1 = 6,
        Target1 = 7,
        MyTeam1 = 8,
        Opponent1 = 9,
        Enemy1 = 10,
        MyselfFull = 11,
        TargetFull = 12,
        MyTeamFull = 13,
        OpponentFull = 14,
        EnemyFull = 15,
        DeathMyself = 16,
    }
}
