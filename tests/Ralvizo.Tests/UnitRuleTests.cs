/*
 * Checks client-side unit rules through UnitLogic, AbilityFactory and UnitMergeLogic, pinning
 * expected values with worked numbers. The stat, rarity and skill-cap checks call static helpers
 * directly. The merge tests first run SeedMasters, which clears the unit master cache and stores a
 * small set of units, items, level tables and gold costs through the local DB manager, the same
 * way server answers are stored. They then build previews for unit materials or items and compare
 * levels, leftover exp, stats, gold and item counts.
 */
using System.Collections.Generic;
using System.Linq;
using Lorroren.Common;
using Xunit;

namespace Ralvizo.Tests
{
    // Unit rules (stat curves, battle abilities, merge previews) that the client computes.
    public class UnitRuleTests : GameTest
    {
        [Fact]
        public void StatCurvesBarsAndCaps()
        {
            // 200 + 1 % x 10 levels above level 1 = 220.
            Assert.Equal(220, UnitLogic.GetUnitAttackParam(200, 1, 11));
            // 155 + 1 % x 3 = 159.65: attack and defense round to whole numbers, power to one decimal.
            Assert.Equal(160, UnitLogic.GetUnitDefenseParam(155, 1, 4));
            // 33.3 + 0.333 x 3 = 34.299, rounded to one decimal.
            Assert.Equal(34.3f, UnitLogic.GetUnitPowerParam(33.3f, 1, 4));
            // (150 - 100) / (200 - 100) = 0.5.
            Assert.Equal(0.5f, UnitLogic.GetSlideBarRatio(150, 100, 200));
            // An empty range (min equals max) yields 0.
            Assert.Equal(0f, UnitLogic.GetSlideBarRatio(5, 5, 5));
            // 2, 4 and 6 stars come from the rarity codes 20, 40, 61 and 62; both 61 and 62 give
            // 6.
            Assert.Equal(new[] { 2, 4, 6, 6 }, new[] { 20, 40, 61, 62 }.Select(UnitLogic.GetUnitRarity));
            // Skill caps per rarity code: 30 -> 10, 40 -> 20, 50 -> 30, 62 -> 40.
            Assert.Equal(new[] { 10, 20, 30, 40 }, new[] { 30, 40, 50, 62 }.Select(UnitLogic.GetSkillLevelMax));
        }

        [Fact]
        public void AStar6RebornUnitAtItsSkillCapCountsAsMaxed()
        {
            // Rarity 63, a 6-star reborn form like 62, has the same skill cap as 62.
            var unit = new UnitMstRecord { rarity = 63 };
            // The cap of 40 itself counts as maxed, and one below it does not.
            Assert.True(UnitLogic.CheckUnitMaxSkillLevel(40, unit));
            Assert.False(UnitLogic.CheckUnitMaxSkillLevel(39, unit));
        }

        [Fact]
        public void ABattleUnitGetsOnlyTheTrapAttackRecordsOfItsOwnAbilityIds()
        {
            // Unit 1 has trap-attack ability 41; the master also holds 42, another unit's.
            var unit = new BattleUserUnitDataRecord { userId = 1, unitMstId = 1 };
            var sets = new List<UnitAbilitySetMstRecord> { new UnitAbilitySetMstRecord { unitMstId = 1, abilityType = (int)AbilityType.TrapAttack, abilityMstId = 41 } };
            var masters = new AbilityMstEntity();
            masters.SetUnitAbilityTrapAttackMst(new[] { 41, 42 }.Select(id => new UnitAbilityTrapAttackMstRecord { abilityMstId = id }).ToArray());
            var ability = AbilityFactory.Create(unit, new List<BattleUserUnitDataRecord> { unit }, sets, masters);
            // Ability 42 exists in the master but is not in unit 1's set, so it is left out.
            Assert.Equal(new[] { 41 }, ability.TrapAttack.List.Select(r => r.abilityMstId));
        }

        [Fact]
        public void UnitMergePreviewSpendsExpLevelByLevel()
        {
            SeedMasters();
            var logic = new UnitMergeLogic();
            logic.InitializeUnit(1001, new long[] { 1002, 1003 });
            var data = logic.UnitMergeData();
            var after = data.afterUserUnitDataRecord;
            // 10 held + 135 x 1.5 = 202 (same element, floored) + 135 = 347: level 3 (-100) and 4 (-150) are passed, 97 left at level 5.
            Assert.Equal((5, 97), (after.unitLevel, after.unitLevelExp));
            // Each stat grows by 1 % of its minimum per level above 1, so at level 5: 200 + 2 x 4
            // = 208, 100 + 1 x 4 = 104, 50 + 0.5 x 4 = 52.
            Assert.Equal((208, 104, 52f), (after.unitAttack, after.unitDefense, after.unitPower));
            // Skill exp only from the same skill: 7 x 3 (same unitUniqueId) = 21, level 1 (-10) passed, 11 left at level 2.
            Assert.Equal((2, 11), (after.skillLevel, after.skillLevelExp));
            // The before record keeps the stored level 3 with 10 exp.
            Assert.Equal((3, 10), (data.beforeUserUnitDataRecord.unitLevel, data.beforeUserUnitDataRecord.unitLevelExp));
            // 120 gold per material at the base's level 3, times 2 materials.
            Assert.Equal(120 * 2, data.useGold);
            // 97 exp toward the 200 that level 5 needs.
            Assert.Equal(97 / 200f, data.unitNextExpRatio);
            Assert.Equal(MergeStatusGroup.UnitMerge, data.mergeStatusGroup);
            // Starting from level 3 with 347 exp lands at level 5, as in the preview.
            Assert.Equal(5, UnitLogic.GetUnitExpData(data.beforeUserUnitDataRecord, 347).level);
        }

        [Fact]
        public void ItemMergePreviewStopsAtCapsAndCountsOnlyNeededItems()
        {
            SeedMasters();
            var logic = new UnitMergeLogic();
            // Unit 1001 with 3 of item 501.
            logic.InitializeItem(1001, 501, 3);
            // 10 + 3 x 80 = 250 = 100 + 150 exactly: level 5 with nothing left.
            var data = logic.ItemMergeData(3);
            Assert.Equal((5, 0), (data.afterUserUnitDataRecord.unitLevel, data.afterUserUnitDataRecord.unitLevelExp));
            // 40 item gold per item at level 3, times 3 items.
            Assert.Equal(40 * 3, data.useGold);
            // (100 - 10) + 150 + 200 to reach level 6 = 440 at 80 each: 6 items, all 6 held.
            Assert.Equal(6, data.useItemMaxCount);
            data = logic.ItemMergeData(6);
            Assert.Equal((6, 0), (data.afterUserUnitDataRecord.unitLevel, data.afterUserUnitDataRecord.unitLevelExp));
            // Level 6 is the unit's max level, so the bar is full.
            Assert.Equal(1f, data.unitNextExpRatio);

            logic = new UnitMergeLogic();
            logic.InitializeItem(1001, 502, 4);
            data = logic.ItemMergeData(4);
            // 4 x 12 = 48 is capped at additionalAttackMax 30; 3 items would fill it but only 2 are held.
            Assert.Equal(30, data.afterUserUnitDataRecord.additionalAttack);
            // The Tasu category item with an Atk status puts the preview in the TasAtk group.
            Assert.Equal(MergeStatusGroup.TasAtk, data.mergeStatusGroup);
            Assert.Equal(2, data.useItemMaxCount);
        }

        // Base unit 1001 (rarity 40, level 3 of max 6, 10 exp); materials 1002 (same element, unique id
        // and skill) and 1003 (other element and skill); items 501 (unit exp 80, 6 held) and 502 (attack +12, 2 held).
        static void SeedMasters()
        {
            // The static unit master list is cleared so records from earlier tests do not mix with
            // this seed.
            UnitDataCacheEntity.unitMstList.Clear();
            // Exp needed to leave level l is exp[l]; index 0 is unused because the level range
            // starts at 1.
            var exp = new[] { 0, 50, 80, 100, 150, 200 };
            // Skill levels are seeded to cost 10 x level, so leaving skill level 1 costs 10.
            var records = new AppRecordBase[]
            {
                new UnitMstRecord { unitMstId = 1, unitUniqueId = 10, rarity = 40, maxLevel = 6, element = 1, gainType = 1, minAttack = 200, minDefense = 100, minPower = 50, additionalAttackMax = 30, unitSkillMstId = 1 },
                new UnitMstRecord { unitMstId = 2, unitUniqueId = 10, rarity = 30, element = 1, gainType = 1, unitSkillMstId = 1 },
                new UnitMstRecord { unitMstId = 3, unitUniqueId = 20, rarity = 30, element = 2, gainType = 1, unitSkillMstId = 2 },
                new UnitSkillMstRecord { unitSkillMstId = 1, skillId = 100 },
                new UnitSkillMstRecord { unitSkillMstId = 2, skillId = 200 },
                new UserUnitDataRecord { userUnitDataId = 1001, unitMstId = 1, unitLevel = 3, unitLevelExp = 10, skillLevel = 1 },
                new UserUnitDataRecord { userUnitDataId = 1002, unitMstId = 2 },
                new UserUnitDataRecord { userUnitDataId = 1003, unitMstId = 3 },
                new MergeUnitExpMstRecord { mergeUnitExpMstId = 1, gainType = 1, rarity = 30, exp = 135 },
                new MergeSkillExpMstRecord { mergeSkillExpMstId = 1, gainType = 1, rarity = 30, exp = 7 },
                new UnitMergeGoldMstRecord { level = 3, unitGold = 120, itemGold = 40 },
                new UserDataRecord { userId = AppUtilty.UserId },
                new UserItemDataRecord { userItemId = 501, itemMstId = 9001, itemNum = 6 },
                new UserItemDataRecord { userItemId = 502, itemMstId = 9002, itemNum = 2 },
                new ItemMstRecord { itemMstId = 9001, categoryType = (int)CategoryType.Power },
                new ItemMstRecord { itemMstId = 9002, categoryType = (int)CategoryType.Tasu },
                new MergeUnitExpItemMstRecord { itemMstId = 9001, exp = 80 },
                new MergeTasuMstRecord { itemMstId = 9002, status = (int)MergeTasuStatus.Atk, value = 12 },
                new MergeSkillExpItemMstRecord { itemMstId = 9003, skillId = 100, exp = 25 },
            }
            .Concat(Enumerable.Range(1, 5).Select(l => new UnitLevelMstRecord { unitLevelMstId = l, rarity = 40, level = l, exp = exp[l] }))
            .Concat(Enumerable.Range(1, 19).Select(l => new SkillLevelMstRecord { level = l, exp = 10 * l }));
            // Configured before storing, so the records go into a freshly set up local DB.
            TestBoot.Configure();
            // Stored as the game stores every record of a server answer.
            foreach (var record in records)
            {
                // Each record is registered under its runtime type so that it lands in its own
                // table.
                SingletonMonoBehaviour<LocalDBManager>.Instance.registrationDataAtLocalDB(record, record.GetType());
            }
        }
    }
}
