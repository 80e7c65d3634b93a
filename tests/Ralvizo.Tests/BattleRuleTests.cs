/*
 * Runs xUnit facts on the GameTest base against battle code: BattleCalcLogic formulas, the masked
 * unit parameters and tamper detection of a unit built through PlayerModel.CreateUnit,
 * BattleResultRankingLogic, checksummed BattleService posts to a local server, one hit through
 * Attack over offline Photon, and an SPC atlas animation. Every player here comes from
 * CreatePlayer with Fighter records, so figures such as HP 350, attack 122, power 3.0 and bomb
 * durability 30 trace back to those two helpers. Private fields that the tests must reach are read
 * or set by reflection, as Wire does.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;
using Xunit;

namespace Ralvizo.Tests
{
    // Battle client rules: battle formulas, the masked unit stats, result ranking and checksums.
    public class BattleRuleTests : GameTest
    {
        [Fact]
        public void SkillParamsFollowTheLevelAndClampToTheMasterRange()
        {
            // The per-level steps follow from the range over levels 1 to 10: attack (190 - 100) /
            // 9 = 10, power (28 - 10) / 9 = 2, and cool time 0.5 less for each level above 1.
            var mst = new UnitSkillMstRecord { minLevel = 1, maxLevel = 10, minAttack = 100, maxAttack = 190, minPower = 10, maxPower = 28, baseCoolTime = 20f, minusCoolTime = 0.5f };
            Func<int, BattleUserUnitDataRecord> lv = l => new BattleUserUnitDataRecord { skillLevel = l };
            // Level 4 is three steps up, 100 + 3 * 10 = 130, and power likewise is 10 + 3 * 2 =
            // 16. Level 0 is held at minLevel and level 12 at maxLevel, so the ends repeat.
            Assert.Equal(new[] { 100, 100, 130, 190, 190 }, new[] { 0, 1, 4, 10, 12 }.Select(l => BattleCalcLogic.GetSkillParamAttack(lv(l), mst)));
            Assert.Equal(16, BattleCalcLogic.GetSkillParamPower(lv(4), mst));
            // 20 - 3 * 0.5 = 18.5. Level 12 counts as 10 (20 - 9 * 0.5 = 15.5) and level 0 counts
            // as 1, which leaves the base 20.
            Assert.Equal(18.5f, BattleCalcLogic.GetSkillParamCoolTime(lv(4), mst));
            Assert.Equal(15.5f, BattleCalcLogic.GetSkillParamCoolTime(lv(12), mst));
            Assert.Equal(20f, BattleCalcLogic.GetSkillParamCoolTime(lv(0), mst));
        }

        [Fact]
        public void UnitStatsAreMaskedInMemoryReadBackAndGuardedAgainstTampering()
        {
            var player = CreatePlayer();
            var param = player.UnitModel.UnitParam;
            // Ability bonuses: attack +2.7 counts 2 (int stat), power +0.5 counts in full.
            Assert.Equal(new object[] { 350, 350, 120 + 2, 80, 3, 6, 2, 1.2f, 3.0f, 0.9f, 1.5f },
                new object[] { param.Hp, param.MaxHp, param.Attack, param.Defense, param.Breaks, param.Jump, param.Element, param.UnitSize, param.Power, param.Bounce, param.ElementCorrection });
            var skill = player.UnitModel.UnitSkillParam;
            // SkillId 700 and Number 3 come from the skill master row named by unitSkillMstId 7.
            // Level, attack, power and cool time are the unit record's own values.
            Assert.Equal(new object[] { 700, 4, 45, 2.25f, 7.5f, 3 }, new object[] { skill.SkillId, skill.Level, skill.Attack, skill.Power, skill.CoolTime, skill.Number });
            // Hp is stored apart from MaxHp: MaxHp stays 350 after Hp is set to 99.
            param.Hp = 99;
            Assert.Equal(99, param.Hp);
            Assert.Equal(350, param.MaxHp);

            // If UnitParameter is a value type, GetValue returns a boxed copy, and the tampering
            // below reaches the model only through the field.SetValue that writes the box back.
            var field = typeof(BattleUnitModel).GetField("unitParam", BindingFlags.Instance | BindingFlags.NonPublic);
            object boxed = field.GetValue(player.UnitModel);
            var attack = typeof(BattleUnitModel.UnitParameter).GetField("attack", BindingFlags.Instance | BindingFlags.NonPublic);
            // The stored field does not hold the 122 that the property shows, so the value sits in
            // memory in a masked form.
            Assert.NotEqual(122, (int)attack.GetValue(boxed));

            // The condition never holds, so RunUntil uses its whole allowance of 3 while the
            // detector sees untouched values and must not report falsification.
            RunUntil(() => false, 3);
            Assert.False(player.MemoryDetection.IsFalsification);
            // A memory editor writes the plain value it sees on screen into the stored field.
            attack.SetValue(boxed, 999);
            field.SetValue(player.UnitModel, boxed);
            Assert.True(RunUntil(() => player.MemoryDetection.IsFalsification, 3));
        }

        [Fact]
        public void TrapsAndAttacksCutHpFromMaxHpAndStopAtZero()
        {
            var player = CreatePlayer();
            // Thorn and burn take a percent of MaxHp 350: 10 % is 35, leaving 315, and 30 % is
            // 105, leaving 245.
            Assert.Equal(315, BattleCalcLogic.GetTrapThornRemainHp(player, 10));
            Assert.Equal(245, BattleCalcLogic.GetTrapBurnRemainHp(player, 30));
            // 120 % would be 420, more than the unit has, and the expected result stops at 0.
            Assert.Equal(0, BattleCalcLogic.GetTrapDamageLaser(player, 120));
            // A stage bomb is softened by the unit's bomb durability (30): 175 of damage becomes 122.
            Assert.Equal(175, BattleCalcLogic.GetTrapBombRemainHp(player, 50, false));
            // With the flag, 175 * (100 - 30) / 100 = 122.5 loses its fraction, which leaves 350 -
            // 122 = 228.
            Assert.Equal(228, BattleCalcLogic.GetTrapBombRemainHp(player, 50, true));
            // Attack damage is a flat amount rather than a percent: 350 - 40 = 310, and 400
            // bottoms out at 0.
            Assert.Equal(310, BattleCalcLogic.GetAttackRemainHp(player, 40));
            Assert.Equal(0, BattleCalcLogic.GetAttackRemainHp(player, 400));
            // The unit's power is 3.0 (2.5 base + 0.5 ability), and 1.8 matches it lowered by 40
            // %, that is 3.0 * 0.6, compared to four decimals.
            Assert.Equal(1.8f, BattleCalcLogic.GetTrapMinimumPower(player, 40), 4);
        }

        [Fact]
        public void RankingSharesRanksOnTiesLeavesGapsAndPutsTheLocalPlayerFirstAmongEquals()
        {
            int me = AppUtilty.UserId;
            // Every row carries one suicide, which the death ranking adds to beKilledCount.
            Func<int, int, int, int, BattleResultUserDataModel.BattleResultUserDataEntity> row = (id, point, kill, dead) =>
                new BattleResultUserDataModel.BattleResultUserDataEntity { userId = id, point = point, killCount = kill, beKilledCount = dead, suicideCount = 1 };
            var rows = new List<BattleResultUserDataModel.BattleResultUserDataEntity>
            {
                row(me + 1, 10, 0, 4), row(me + 2, 8, 5, 0), row(me, 10, 1, 2), row(me + 3, 3, 5, 2), row(me + 4, 8, 0, 9),
            };
            // The logic is handed no rows; they go into the private list of a fresh
            // BattleResultCommonModel.
            typeof(BattleResultCommonModel).GetField("battleResultUserDataList", BindingFlags.Instance | BindingFlags.NonPublic)
                .SetValue(new GameObject("Result").AddComponent<BattleResultCommonModel>(), rows);
            var logic = new BattleResultRankingLogic();

            var byPoint = logic.getRankingList(BatleResultUserSubject.Point);
            // Points are 10, 10, 8, 8 and 3. me ties with me+1 and comes first, me+2 stays ahead
            // of me+4 as in the rows, and the rank after each tie skips one.
            Assert.Equal(new[] { me, me + 1, me + 2, me + 4, me + 3 }, byPoint.Select(r => r.userId));
            Assert.Equal(new[] { 1, 1, 3, 3, 5 }, byPoint.Select(r => r.rank));
            var byKill = logic.getRankingList(BatleResultUserSubject.Kill);
            // Kills are 5, 5, 1, 0 and 0: the two with 5 share rank 1, me is third, and me+1 and
            // me+4 share rank 4.
            Assert.Equal(new[] { 1, 1, 3, 4, 4 }, byKill.Select(r => r.rank));
            Assert.Equal(me, byKill[2].userId);
            // Deaths (killed + suicides) rank ascending: 1, 3, 3, 5, 10.
            var byDeath = logic.getRankingList(BatleResultUserSubject.Death);
            // me and me+3 both have 3 deaths. me goes first, both get rank 2, and the next rank is
            // 4.
            Assert.Equal(new[] { me + 2, me, me + 3, me + 1, me + 4 }, byDeath.Select(r => r.userId));
            Assert.Equal(new[] { 1, 2, 2, 4, 5 }, byDeath.Select(r => r.rank));
        }

        [Fact]
        public void ResultPostsCarryAnHmacSha256OfTheirKeyFigures()
        {
            var sums = new Dictionary<string, string>();
            // Stores the payload's checkSum under the request path; each Answer handler calls it
            // before returning an empty response.
            Func<GameServer.GameRequest, string> sum = r => sums[r.Path] = (string)((IDictionary<object, object>)r.Payload)["checkSum"];
            TestBoot.Configure();
            StartServer()
                .Answer("/api/battle/create_battle_result_user_data", r => { sum(r); return new BattleResultDataCreateRes(); })
                .Answer("/api/battle/create_battle_result_solo_user_data", r => { sum(r); return new BattleResultSoloUserDataCreateRes(); });
            int answered = 0;
            OnMainThread(() =>
            {
                BattleService.CreateBattleResultUserData(5001, new List<BattleResultUserDataRecord> { new BattleResultUserDataRecord { point = 10 }, new BattleResultUserDataRecord { point = -3 }, new BattleResultUserDataRecord { point = 25 } }, res => answered++);
                BattleService.CreateBattleResultSoloUserData(77, new BattleResultSoloUserDataRecord { killCount = 4, damagePoint = 1200, spentTime = 95, isCleared = true }, res => answered++);
                // Waits, with an allowance of 300, until both callbacks have counted.
                Assert.True(RunUntil(() => answered == 2, 300));
            });
            // 5001 + 10 - 3 + 25 = 5033; 77 + 4 + 1200 + 95 + 1 (cleared) = 1377; the key is the code's empty HASH_KEY.
            Func<string, string> hmac = text => Convert.ToHexString(new HMACSHA256(new byte[0]).ComputeHash(Encoding.UTF8.GetBytes(text))).ToLowerInvariant();
            Assert.Equal(hmac("5033"), sums["/api/battle/create_battle_result_user_data"]);
            Assert.Equal(hmac("1377"), sums["/api/battle/create_battle_result_solo_user_data"]);
        }

        [Fact]
        public void AHitIsSyncedAsRemainingHpAndScoresDamagePointsCappedAtTheHpLeft()
        {
            // My water unit against a fire CPU enemy, with the modules BattleBootstrap.initializeModules sets up.
            var spots = new GameObject("ResponeLocation").AddComponent<ResponeLocation>();
            spots.responeLocationList = new List<Transform> { new GameObject("1").transform, new GameObject("2").transform };
            // Both players get the same two-unit list: a water fighter for user 101 and a fire
            // fighter for user 202.
            var units = new List<BattleUserUnitDataRecord> { Fighter(MyUserId, (int)ElementType.Water), Fighter(202, (int)ElementType.Fire) };
            var me = CreatePlayer(new BattleUserDataRecord { userId = MyUserId, userName = "me", teamId = 1, positionId = 1 }, units);
            var enemy = CreatePlayer(new BattleUserDataRecord { userId = 202, userName = "cpu", teamId = 2, positionId = 2, isCpu = true, isEnemy = true }, units);
            var players = new List<PlayerModel> { me, enemy };
            var model = new GameObject("Model");
            var clock = model.AddComponent<ClockModel>();
            clock.Initialize(180);
            var mission = model.AddComponent<BattleMissionModel>();
            mission.Initialize(new BattleMissionEntity(), players);
            var team = model.AddComponent<TeamPointModel>();
            team.Initialize(BattleRuleType.TeamBattle, 1, players);
            new GameObject("PlayerController").AddComponent<PlayerController>().Initialize(me, players, team);
            new GameObject("BattleController").AddComponent<BattleController>().Initialize(BattleMatchType.Quick, BattleRuleType.TeamBattle, BattleFormat.Free, me, players, clock, mission, team);
            new GameObject("DataEntity").AddComponent<DataEntity>();
            Wire(new GameObject("BattleUIMainCanvas").AddComponent<BattleUIMainCanvas>(), "damagePoint", new GameObject("DamagePoint").AddComponent<BattleUIDamagePoint>());
            // The enemy's unit with the parts of the Unit prefab that the HP sync reaches, then its name plate and balloon.
            var body = new GameObject("Unit");
            var unitView = body.AddComponent<PhotonView>();
            // View 2 belongs to the enemy unit, and the attacking controller below uses view 1, so
            // the two stay distinct.
            unitView.viewID = 2;
            var unit = body.AddComponent<Unit>();
            unit.transModelBlock = body.transform;
            unit.colliderBlock = body.AddComponent<ColliderBlock>();
            unit.colliderBlock.objListEffSponePoint = new List<GameObject> { body, body, body };
            unit.unitAI = body.AddComponent<UnitAI>();
            body.AddComponent<UnitMotion>();
            body.AddComponent<PhotonUnit>();
            enemy.SetUnitPhotonView(unitView);
            var plate = new GameObject("NamePlate").AddComponent<BattleNamePlatePrefab>();
            plate.sliderStamina = plate.gameObject.AddComponent<UnityEngine.UI.Slider>();
            Wire(plate, "objTweeAlphaHpGuage", new GameObject("Fade"));
            var balloon = new GameObject("Balloon").AddComponent<BattleBalloonPrefab>();
            balloon.sliderHp = balloon.gameObject.AddComponent<UnityEngine.UI.Slider>();
            Wire(balloon, "objTweeAlphaHpGuage", new GameObject("Fade"));
            enemy.SetUnitOptionParts(plate.gameObject, balloon.gameObject);
            var attackView = new GameObject("Controller").AddComponent<PhotonView>();
            attackView.viewID = 1;
            var attack = attackView.gameObject.AddComponent<Attack>();

            // Photon's offline mode lets CreateRoom make a room without a server. The finally
            // block disconnects so that the room does not outlast this test.
            PhotonNetwork.offlineMode = true;
            PhotonNetwork.CreateRoom("Room1", null, null);
            try
            {
                int dealt = 0;
                for (int hit = 1; hit <= 3; hit++)
                {
                    // 122 / 80 = 1.525: 280 / (1 + 2.5 e^(-0.9 * 0.525)) = 109.435; element 1.15 (water to fire)
                    // + 0.25 (attacker's ability) - 0.10 (defender's ability) = 1.30: 142.265, plus -3 to 2.
                    attack.GetElementCorrection(me, enemy);
                    float damage = attack.GetDamage(me, enemy);
                    // Rounding to two places absorbs float error, so the offset must be a whole
                    // number from -3 to 2; for example, damage 140.265 gives -2.
                    double offset = Math.Round(damage - 142.265, 2);
                    Assert.True(offset >= -3 && offset <= 2 && offset == Math.Round(offset), "damage " + damage);
                    // This is the HP before the hit; on the lethal third hit it is all that the
                    // damage point may count.
                    int before = enemy.UnitModel.UnitParam.Hp;
                    // The damage is truncated to an int, which gives 139 to 144 over the allowed
                    // offsets.
                    attack.CalcHp(me, enemy, (int)damage, Vector2.zero);
                    // Two hits leave 62 to 72 HP: the third is lethal and counts only the HP that remained.
                    dealt += hit < 3 ? (int)damage : before;
                    Assert.Equal(hit < 3 ? before - (int)damage : 0, enemy.UnitModel.UnitParam.Hp);
                    // Damage shows on the attacker's DamagePoint, the defender's BeDamagedPoint
                    // and the mission total alike; the reverse directions stay at 0.
                    Assert.Equal(new[] { dealt, dealt, dealt, 0, 0 }, new[] { me.PlayerPoint.DamagePoint, enemy.PlayerPoint.BeDamagedPoint, mission.DamagePoint.NowPoint, enemy.PlayerPoint.DamagePoint, me.PlayerPoint.BeDamagedPoint });
                    // The balloon's slider shows remaining HP over 350 and reaches 0 after the
                    // third hit.
                    Assert.Equal(enemy.UnitModel.UnitParam.Hp / 350f, balloon.sliderHp.value);
                }
                // Because the last hit counts only the HP that was left, the three hits add up to
                // exactly 350.
                Assert.Equal(350, dealt);
            }
            finally
            {
                PhotonNetwork.Disconnect();
            }
        }

        [Fact]
        public void AtlasEffectsPickTilesByColumnCountAndRestartTheirClockWhenReenabled()
        {
            // A 4 x 2 atlas whose curve starts at tile 2 and moves on one tile a second.
            var effect = new GameObject("Effect");
            var renderer = effect.AddComponent<MeshRenderer>();
            renderer.material = new Material((Shader)null);
            var spc = effect.AddComponent<SPC.ShaderParamContoroller>();
            spc.UVLabel = SPC.ShaderUVLabelType._MainTex;
            spc.UVAnime = SPC.ShaderUVAnimeType.Atlus;
            spc.xTile = 4;
            spc.yTile = 2;
            spc.atlusAnimation = AnimationCurve.Linear(0, 2, 10, 12);
            StandInHost.RunFrames(1);
            // Tile 2 is the third column of the top row.
            Assert.Equal(new Vector2(0.5f, 0.5f), renderer.material.GetTextureOffset("_MainTex"));
            StandInHost.RunFrames(100);
            // (0.25, 0) is tile 5. Column 5 % 4 = 1 gives x = 1 / 4, and row 5 / 4 = 1, the lower
            // row, gives y = 0; tile 2 gave x = 2 / 4 on the top row, at y = 0.5.
            Assert.Equal(new Vector2(0.25f, 0f), renderer.material.GetTextureOffset("_MainTex"));
            // Deactivating and reactivating the object must restart the curve's clock, so one
            // frame later the offset is back at tile 2.
            effect.SetActive(false);
            effect.SetActive(true);
            StandInHost.RunFrames(1);
            Assert.Equal(new Vector2(0.5f, 0.5f), renderer.material.GetTextureOffset("_MainTex"));
        }

        // Fighters built as the battle builds them: HP 350, bomb durability 30, attack +2.7, power +0.5,
        // +25 % attack against fire, -10 % attack taken from water. With a user record, as BattleBootstrap.createPlayer.
        static PlayerModel CreatePlayer(BattleUserDataRecord user = null, List<BattleUserUnitDataRecord> units = null)
        {
            TestBoot.Configure();
            units = units ?? new List<BattleUserUnitDataRecord> { Fighter(0, (int)ElementType.Water) };
            var abilities = new AbilityMstEntity();
            // Ids 11, 21, 22, 31 and 32 are the ones that the set rows below attach to the unit;
            // the ability kinds that are not used here get empty lists.
            abilities.SetUnitAbilityTrapDurabilityMst(new List<UnitAbilityTrapDurabilityMstRecord> { new UnitAbilityTrapDurabilityMstRecord { abilityMstId = 11, trapType = (int)BattleTrapType.Bomb, rate = 30 } });
            abilities.SetUnitAbilityTrapAttackMst(new List<UnitAbilityTrapAttackMstRecord>());
            abilities.SetUnitAbilityElementAttackMst(new List<UnitAbilityElementAttackMstRecord> { new UnitAbilityElementAttackMstRecord { abilityMstId = 31, elementType = (int)ElementType.Fire, addRateAttack = 25 } });
            abilities.SetUnitAbilityElementDefenseMst(new List<UnitAbilityElementDefenseMstRecord> { new UnitAbilityElementDefenseMstRecord { abilityMstId = 32, elementType = (int)ElementType.Water, subRateAttack = 10 } });
            abilities.SetUnitAbilityBreakMst(new List<UnitAbilityBreakMstRecord>());
            abilities.SetUnitAbilityItemEffectkMst(new List<UnitAbilityItemEffectMstRecord>());
            abilities.SetUnitAbilityParameterUpkMst(new List<UnitAbilityParameterUpMstRecord>
            {
                new UnitAbilityParameterUpMstRecord { abilityMstId = 21, paramType = (int)BattleParameterType.Atk, addValue = 2.7f },
                new UnitAbilityParameterUpMstRecord { abilityMstId = 22, paramType = (int)BattleParameterType.Pow, addValue = 0.5f },
            });
            // Each set row is for unitMstId 1, the id that Fighter puts on every unit record.
            var sets = new[] { (AbilityType.TrapDurability, 11), (AbilityType.ParameterUp, 21), (AbilityType.ParameterUp, 22), (AbilityType.ElementAttack, 31), (AbilityType.ElementDefense, 32) }
                .Select(s => new UnitAbilitySetMstRecord { unitMstId = 1, abilityType = (int)s.Item1, abilityMstId = s.Item2 }).ToList();
            var player = new GameObject("Player").AddComponent<PlayerModel>();
            // The player is initialized only when there is a user record, always with MyUserId
            // first and with -1 for a CPU or 1 otherwise. The stat and trap tests build their
            // player without one.
            if (user != null) player.Initialize(MyUserId, user.isCpu ? -1 : 1, user, null);
            player.CreateUnit(units, new List<UnitMstRecord> { new UnitMstRecord { unitMstId = 1, unitUniqueId = 100012, rarity = 40 } },
                new List<UnitSkillMstRecord> { new UnitSkillMstRecord { unitSkillMstId = 7, skillId = 700, number = 3 } }, sets, abilities,
                new List<BattleCpuMovePatternMstRecord>(), new List<BattleCpuMovePatternDetailMstRecord>());
            return player;
        }

        /// <summary>
        /// The local user's id, used as the owner of the water fighter and as the first argument of
        /// Initialize.
        /// </summary>
        const int MyUserId = 101;

        static BattleUserUnitDataRecord Fighter(int userId, int element)
        {
            // These are base stats before abilities: attack 120 and power 2.5 read back as 122 and
            // 3.0 once the ParameterUp rows apply.
            return new BattleUserUnitDataRecord
            {
                userId = userId, unitMstId = 1, skillMstId = 7, skillLevel = 4, skillAttack = 45, skillPower = 2.25f, skillCoolTime = 7.5f,
                hp = 350, attack = 120, defense = 80, breaks = 3, jump = 6, element = element, unitSize = 1.2f, power = 2.5f, bounce = 0.9f, elementCorrection = 1.5f,
            };
        }

        static void Wire(object component, string field, object value)
        {
            // GetField gives null for any name that is not a private instance field declared on
            // that runtime type, and SetValue then throws a NullReferenceException.
            component.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(component, value);
        }
    }
}
