/*
 * Constants for the pre-battle flow: a 180-second battle time, page and scene names used when
 * switching pages, and enums listing the stage and battle-time choices.
 */
using Lorroren;
using Lorroren.Common;
using ValbeTec;

namespace Ralvizo
{
    public static class PreBattleDefine 
    {
        // バトルフェーズが進んで、制限時間が発生するまでの猶予時間
        public static readonly float BATTLE_TIME_SECOND = 180;

        // ページ名を何回も入力するのはダルい＆間違った時に気付かないので、定数でごまかす
        public static readonly string PRE_UNIT_SELECT_PAGE = "PreUnitSelectPage";
        public static readonly string GO_TO_TOP_SCENE = "TestTopScene";
        public static readonly string GO_TO_TOP_PAGE = "PageRoot";

        // ステージ
        public enum Stage
        {
            None = 0,
            GvGTest = 1,
            GvGTestTown = 2,
            GvGTestDesert = 3,
            GvGTestCastle = 4,
            GvGTestBoxing = 6,
            GvGTestCave = 7,
            GvGTestLabo = 8,
            GvGTestSpace = 9,
            GvGTestTower001301 = 10,
            GvGTestGlasier001001 = 11,
            GvGTestCasino = 14,
            GvGTestForest= 15,
            GvGTestColosseum = 16,
            GvGTestSolo = 90,
            GvGTestCastleMove = 91,
            /// <summary>
            /// Member names matter here. PreBattleLogic passes GvGTest_Distance.ToString() as a
            /// page name, so renaming this member changes which page is opened.
            /// </summary>
            GvGTest_Distance = 100,
        }

        // 戦闘時間
        public enum Time
        {
            /// <summary>
            /// Names start with an underscore because identifiers cannot begin with a digit. Each
            /// value equals the number in its name.
            /// </summary>
            None = 0,
            _5 = 5,
            _35 = 35,
            _90 = 90,
            _180 = 180,
            _999 = 999,
        }
    }
}
