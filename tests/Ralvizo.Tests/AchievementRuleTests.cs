using System;
using System.Collections.Generic;
using Lorroren.Common;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using Xunit;

namespace Ralvizo.Tests
{
    // The menu's achievement button reports to the platform every achievement whose threshold the
    // local data reaches (AchievementLogic over AchievementModel's conditions).
    public class AchievementRuleTests : GameTest
    {
        sealed class Platform : ISocialPlatform, ILocalUser
        {
            public bool signedIn, acceptsSignIn, shown;
            public readonly List<(string, double)> reports = new List<(string, double)>();
            public ILocalUser localUser { get { return this; } }
            public string userName { get { return "tester"; } }
            public string id { get { return "1"; } }
            public bool authenticated { get { return signedIn; } }
            public void Authenticate(Action<bool> callback) { signedIn = acceptsSignIn; callback(signedIn); }
            public void ReportProgress(string achievementID, double progress, Action<bool> callback) { reports.Add((achievementID, progress)); callback(true); }
            public void ShowAchievementsUI() { shown = true; }
        }

        readonly ISocialPlatform saved = Social.Active;

        public override void Dispose()
        {
            Social.Active = saved;
            base.Dispose();
        }

        static void Store(params AppRecordBase[] records)
        {
            foreach (var record in records)
            {
                SingletonMonoBehaviour<LocalDBManager>.Instance.registrationDataAtLocalDB(record, record.GetType());
            }
        }

        [Fact]
        public void AchievementButtonReportsTheReachedThresholdsOnceSignedIn()
        {
            TestBoot.Configure();
            var user = AppUtilty.UserId;
            var platform = new Platform();
            Social.Active = platform;
            var menu = new GameObject("menu").AddComponent<MenuPageController>();

            // Below every threshold: rank 9, 4 free battles, the tutorial quest played but not cleared,
            // royal plays 5 but no colosseum record of this user (the sum needs both records).
            Store(new UserDataRecord { userId = user, rank = 9 },
                new BattleSoloUserHistoryDataRecord { id = 1, battleSoloMstId = 800209, isCleared = 0 },
                new BattleUserCareerDataRecord { id = 1, userId = user, freePlayCount = 4, royalPlayCount = 5 },
                new ColosseumUserDataRecord { id = 1, userId = user + 1, playCount = 200 });
            menu.OnClickAchievement();
            // Signed out and the sign-in refused: nothing is looked at, nothing shown.
            Assert.Empty(platform.reports);
            Assert.False(platform.shown);
            platform.acceptsSignIn = true;
            menu.OnClickAchievement();
            Assert.Empty(platform.reports);
            Assert.True(platform.shown);

            // Thresholds reached exactly (rank 20, 25 free battles, 20 colosseum + 5 royal = 25 plays),
            // tutorial and fire quests cleared, wind played but not cleared, water not played.
            Store(new UserDataRecord { userId = user, rank = 20 },
                new BattleSoloUserHistoryDataRecord { id = 1, battleSoloMstId = 800209, isCleared = 1 },
                new BattleSoloUserHistoryDataRecord { id = 2, battleSoloMstId = 100202, isCleared = 1 },
                new BattleSoloUserHistoryDataRecord { id = 3, battleSoloMstId = 300202, isCleared = 0 },
                new BattleUserCareerDataRecord { id = 1, userId = user, freePlayCount = 25, royalPlayCount = 5 },
                new ColosseumUserDataRecord { id = 2, userId = user, playCount = 20 });
            platform.shown = false;
            menu.OnClickAchievement();
            Assert.Equal(new[]
            {
                ("YOUR_ACHIEVEMENT_ID_RANK_10", 100.0), ("YOUR_ACHIEVEMENT_ID_RANK_20", 100.0),
                ("YOUR_ACHIEVEMENT_ID_TUTORIAL", 100.0), ("YOUR_ACHIEVEMENT_ID_SOLO_FIRE", 100.0),
                ("YOUR_ACHIEVEMENT_ID_FREE_BATTLE_5", 100.0), ("YOUR_ACHIEVEMENT_ID_FREE_BATTLE_25", 100.0),
                ("YOUR_ACHIEVEMENT_ID_COLOSSEUM_5", 100.0), ("YOUR_ACHIEVEMENT_ID_COLOSSEUM_25", 100.0),
            }, platform.reports);
            Assert.True(platform.shown);
        }
    }
}
