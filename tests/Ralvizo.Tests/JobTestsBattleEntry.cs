/*
 * Job tests of battle entry: colosseum data, the online rule page, quick match entry and two entry
 * views. Each fact that calls Job gets a started server, bound configs and a session for user 77
 * before its body runs; answers registered with Serve are what the game's services receive, and
 * Request reads back the last payload a path got. The colosseum facts check that data fetched by
 * the entry top refresh, or inserted straight into the local database, is read back by
 * ColosseumDataAccess. The quick match fact checks the create_battle_data payload built from a
 * joined Photon room. The last two build single views through SceneKit, without logging in, and
 * check which cover object is shown.
 */
using System.Linq;
using System.Collections.Generic;
using Lorroren.Common;
using Ralvizo.Example;
using Xunit;

namespace Ralvizo.Tests
{
    // Colosseum data and battle entry.
    public class JobTestsBattleEntry : JobTest
    {
        [Fact]
        public void EntryTopRefreshStoresTheColosseumUserDataReadByColosseumDataAccess()
        {
            Job(() =>
            {
                // The user's colosseum record points at class 2 with 140 points, and the class
                // master marks class 2 as limited and class 1 as not, so the asserts below can
                // tell the two classes apart.
                Serve("/api/battle/get_battle_user_career_data", new BattleUserCareerDataRes { battleUserCareerData = new BattleUserCareerDataRecord { id = 1, userId = UserId, freePlayCount = 9 } });
                Serve("/api/battle/get_battle_first_relation_reward_data_my_all", new BattleFirstRelationRewardDataSelectRes());
                Serve("/api/colosseum/get_colosseum_user_data", new ColosseumUserDataRecordRes { colosseumUserData = new ColosseumUserDataRecord { id = 3, userId = UserId, colosseumClassMstId = 2, point = 140 } });
                // Class 2 is listed before class 1, so the min-class assert below, which expects
                // id 1, cannot pass just by taking the first row.
                Serve("/api/colosseum/get_colosseum_class_mst", new ColosseumClassMstRes
                {
                    colosseumClassMstList = new[]
                    {
                        new ColosseumClassMstRecord { colosseumClassMstId = 2, middleClassName = "B", isLimited = 1 },
                        new ColosseumClassMstRecord { colosseumClassMstId = 1, middleClassName = "C", isLimited = 0 },
                    },
                });

                // RunRoutine steps the refresh coroutine to its end, so its requests have been
                // answered before the class master is fetched separately through ColosseumService
                // and awaited.
                RunRoutine(BattleEntryTopLogic.GetBattleEntryTopUpdateLocalStorage());
                ColosseumClassMstRes classes = null;
                ColosseumService.GetColosseumClassMst(res => classes = res);
                Wait(() => classes != null);

                // A new access object reads what the two calls above left in local storage; asking
                // for UserId + 1 checks that another user's id yields null rather than the stored
                // record.
                var access = new ColosseumDataAccess();
                var mine = access.GetColosseumUserData(UserId);
                Assert.Equal(140, mine.point);
                Assert.Equal("B", access.GetColosseumClassMst(mine.colosseumClassMstId).middleClassName);
                Assert.True(access.isLimitedMyClass(2));
                Assert.False(access.isLimitedMyClass(1));
                Assert.Equal(1, access.GetColosseumClassMstMinClass().colosseumClassMstId);
                Assert.Null(access.GetColosseumUserData(UserId + 1));
            });
        }

        [Fact]
        public void OnlineRulePageShowsAHeldColosseumWhileNoFreeBattleIsPlanned()
        {
            Job(() =>
            {
                // Times are taken from AppUtilty.Now, so battle 31 runs from one hour ago to one
                // hour ahead, which means it is being held while the test runs.
                var now = AppUtilty.Now;
                var records = new AppRecordBase[]
                {
                    new UserGuideStepDataRecord { userId = UserId, stepId = CommonConst.USER_GUIDE_STEP_BACK_TO_HOME },
                    new BattleMstRecord { battleMstId = 31, format = 2, stageMstId = 4, battleRewardMstId = 5, startTime = now.AddHours(-1), endTime = now.AddHours(1) },
                    new StageMstRecord { stageMstId = 4 },
                    new BattleRewardMstRecord { battleRewardMstId = 5 },
                    new BattleRewardProbabilityMstRecord { battleRewardMstId = 5, priority = 1 },
                    new StageTrapPriorityMstRecord { stageMstId = 4 },
                    new ItemMstRecord { itemMstId = 1 },
                };
                // Each record is registered under its runtime type, because the array's element
                // type is the base AppRecordBase and registrationDataAtLocalDB takes the type as a
                // separate argument.
                foreach (var record in records)
                    SingletonMonoBehaviour<LocalDBManager>.Instance.registrationDataAtLocalDB(record, record.GetType());
                // The wait polls the component's private battleDataAccess field through SceneKit
                // until the component has set it; only then is the rule model initialized.
                var common = new UnityEngine.GameObject("BattleEntryCommonModel").AddComponent<BattleEntryCommonModel>();
                Wait(() => Ralvizo.Example.SceneKit.Get(common, "battleDataAccess") != null);

                var model = new BattleEntryOnlineRuleModel();
                model.Initialize();
                // With battle 31 held and no free battle stored, the model must report a colosseum
                // as planned and expose battle 31 as its schedule.
                Assert.False(model.IsColosseumNonePlanned);
                Assert.Equal(31, model.ColosseumDataEntity.battleTopBattleMstDataEntity.battleMstId);
            });
        }

        [Fact]
        public void AClassMissingFromTheColosseumMasterIsNotLimited()
        {
            Job(() =>
            {
                // Only class 1 has a master row, and it is limited; class 2 has no row at all and
                // is expected to count as not limited.
                SingletonMonoBehaviour<LocalDBManager>.Instance.LocalInsertData<ColosseumClassMstRecord>(new ColosseumClassMstRecord { colosseumClassMstId = 1, isLimited = 1 });
                var access = new ColosseumDataAccess();
                Assert.True(access.isLimitedMyClass(1));
                Assert.False(access.isLimitedMyClass(2));
            });
        }

        [Fact]
        public void QuickMatchEntryChecksMaintenanceJoinsARoomAndFillsTheBattleWithCpus()
        {
            Job(() =>
            {
                // The maintenance answer says the battle is open, and create_battle_data answers
                // id 555, which the quick match callback must hand back.
                Serve("/api/battle_maintenance/is_battle_close", new BattleIsCloseByMaintenanceRes { isClose = false });
                Serve("/api/battle/create_battle_data", new BattleCreateDataRes { battleDataId = 555 });
                RunRoutine(BattleEntryTopLogic.IsBattleClose());
                Assert.NotNull(Request("/api/battle_maintenance/is_battle_close"));

                // The matching scene holds the Photon manager; create it as the scene would.
                var logic = new UnityEngine.GameObject("PrivateMatchLogic").AddComponent<PrivateMatchLogic>();
                // Offline mode lets JoinRoom complete without a network; the joined player is then
                // given quick match data for user 77 on deck 2 with the Master role.
                logic.ConnectOfflineMode();
                bool joined = false;
                logic.JoinRoom("room-1", () => joined = true);
                Wait(() => joined);
                Assert.True(PhotonNetwork.inRoom);
                new PhotonPlayerContext(PhotonNetwork.player).SetQuickMatchData(UserId, "me", 2, 3001, 1, (int)BattleUserRole.Master);

                // These statics are what the request's lobbyName and roomId are checked against
                // below.
                MatchingDataEntity.maxPlayers = BattleCommonConst.MAX_PLAYERS;
                MatchingDataEntity.lobbyName = "lobby-1";
                MatchingDataEntity.roomName = "room-1";
                // The schedule carries battle 21, the team battle rule and cost 5; the battle id
                // and cost must reach the request payload.
                var schedule = new BattleTopEntity.BattleTopOnlineDataEntity(BattleOpenStatus.Opening,
                    new BattleMstRecord { battleMstId = 21, stageMstId = 4, ruleType = (int)BattleRuleType.TeamBattle, cost = 5 },
                    new StageMstRecord { stageMstId = 4 }, new BattleRewardMstRecord(),
                    new List<BattleRewardProbabilityMstRecord>(), new List<StageTrapPriorityMstRecord>(), null);
                int battleDataId = 0;
                try
                {
                    BattleEntryLogic.CreateBattleDataQuickMatch(id => battleDataId = id, (int)BattleRuleType.TeamBattle, 1, schedule);
                    Wait(() => battleDataId != 0);
                }
                finally
                {
                    // Disconnect sits in finally so that even a timed-out wait leaves Photon out
                    // of the room, since every test shares the same process state.
                    PhotonNetwork.Disconnect();
                }

                Assert.Equal(555, battleDataId);
                var req = Request("/api/battle/create_battle_data").PayloadAs<BattleCreateDataReq>();
                // Lobby, room, battle id, cost and the CPU flag are compared as one array, so a
                // mismatch shows all five values at once.
                Assert.Equal(new object[] { "lobby-1", "room-1", 21, 5, true }, new object[] { req.lobbyName, req.roomId, req.battleMstId, req.cost, req.isCpuExist });
                var users = req.battleUserDataList;
                // Six slots hold the human plus five CPUs. The human comes first as Master on deck
                // 2, and every other entry is an AI-role CPU. Teams and positions are checked in
                // list order; for example, the third entry is team 2 at position 4.
                Assert.Equal(6, users.Length);
                Assert.Equal(new object[] { UserId, false, (int)BattleUserRole.Master, 2 }, new object[] { users[0].userId, users[0].isCpu, users[0].userRole, users[0].deckNo });
                Assert.All(users.Skip(1), u => Assert.True(u.isCpu && u.userRole == (int)BattleUserRole.Ai));
                Assert.Equal(new[] { 1, 1, 2, 2, 1, 2 }, users.Select(u => u.teamId));
                Assert.Equal(new[] { 1, 2, 4, 5, 3, 6 }, users.Select(u => u.positionId));
            });
        }

        [Fact]
        public void TutorialEntryTitleWithNoTrapSpritesShowsTheNoTrapMark()
        {
            // BattleEntryTutorialController passes null for the trap sprites.
            var title = SceneKit.Child(null, "Title", typeof(BattleEntryQuickMatchTitle)).GetComponent<BattleEntryQuickMatchTitle>();
            // Empty trap text and null trap sprites, as the tutorial controller passes them, must
            // switch the no-trap mark on.
            title.SetUI("Stage", string.Empty, null, BattleFormat.Free, false);
            Assert.True(((UnityEngine.GameObject)SceneKit.Get(title, "objNoTrap")).activeSelf);
        }

        [Fact]
        public void SoloElementWithNoOpenCategoryShowsTheNoOpenCover()
        {
            // iElement is set through SceneKit to 1; an empty category list must then activate the
            // no-open cover.
            var list = SceneKit.Child(null, "Fire", typeof(BattleEntrySoloMiddleAreaList)).GetComponent<BattleEntrySoloMiddleAreaList>();
            SceneKit.Set(list, "iElement", 1);
            list.InitializeView(new List<BattleTopEntity.BattleSoloCategoryStageListMstEntity>());
            Assert.True(((UnityEngine.GameObject)SceneKit.Get(list, "objNoOpen")).activeSelf);
        }
    }
}
