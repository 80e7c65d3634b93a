/*
 * Static helpers for the battle entry screen. Coroutines wrap callback-based service calls and
 * yield each frame until every callback has fired. Setter methods copy the chosen schedule, active
 * deck and cost into the static MatchingDataEntity before matching. Other methods turn master
 * lists into sprites or icon data. Some results land in this class's static fields
 * (userDataStaminaUpdateRes, battleDataRecord, IsEndLastBattle), so a caller yields on the
 * coroutine and then reads the field. isEndLastBattle judges locally, from status or elapsed time,
 * whether a stored battle is over.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

using System.Linq;

namespace Ralvizo
{
    public static class BattleEntryTopLogic
    {
        /// <summary>
        /// Written by IsEnoughStamina and never cleared, so it holds the result of the most recent
        /// completed check and stays null until the first one.
        /// </summary>
        public static UserDataStaminaUpdateRes userDataStaminaUpdateRes = null;

        /// <summary>
        /// Written by GetLastMultiBattleData from the response's record.
        /// </summary>
        public static BattleDataRecord battleDataRecord = null;

        /// <summary>
        /// Written by GetIsEndLastBattle from the server's answer; the static method
        /// isEndLastBattle works this out locally instead and does not touch this field.
        /// </summary>
        public static bool IsEndLastBattle = false;

        /// <summary>
        /// The response is not read; the coroutine only waits for the call to finish.
        /// </summary>
        public static IEnumerator IsBattleClose()
        {
            // Shared wait pattern: the counter starts at the number of requests, each callback
            // decrements it, and the loop yields one frame at a time until it reaches zero. If a
            // callback never fires, the coroutine never completes.
            var apiCount = 1;
            BattleService.IsBattleClose(
                (res) =>
                {
                    --apiCount;
                });

            while (apiCount > 0)
            {
                yield return null;
            }
        }

        public static IEnumerator GetBattleEntryTopUpdateLocalStorage()
        {
            // All three requests start without waiting on each other, so they run concurrently.
            // The coroutine ends once all three callbacks have returned, in any order, for example
            // 3 → 2 → 1 → 0. The responses themselves are not read here.
            var apiCount = 3;

            BattleService.GetBattleUserCareerData(
                (res) =>
                {
                    --apiCount;
                });

            BattleService.GetBattleFirstRelationRewardDataMyAll(
                (res) =>
                {
                    --apiCount;
                });

            ColosseumService.GetColosseumUserData(
                (res) =>
                {
                    --apiCount;
                });

            while (apiCount > 0)
            {
                yield return null;
            }
        }

        public static IEnumerator GetBattleSoloEntryTopUpdateLocalStorage()
        {
            var apiCount = 1;
            BattleService.GetBattleSoloUserHistoryData(
                (res) =>
                {
                    --apiCount;
                });

            while (apiCount > 0)
            {
                yield return null;
            }
        }

        public static IEnumerator GetBattleUserCareerData()
        {
            var apiCount = 1;
            BattleService.GetBattleUserCareerData(
                (res) =>
                {
                    --apiCount;
                });

            while (apiCount > 0)
            {
                yield return null;
            }
        }

        /// <summary>
        /// Before calling, unitDeckList must hold an entry whose deckNo equals the active deck's.
        /// Otherwise FirstOrDefault yields null and the member read throws.
        /// </summary>
        public static void SetQuickAndPartyMatchData(
            BattleTopEntity.BattleTopOnlineDataEntity battleScheduleData,
            List<UnitDeck.UnitDeckMainData> unitDeckList,
            BattleMatchType matchType)
        {
            var unitDeckActiveAccess = new UnitDeckActiveAccess();
            MatchingDataEntity.unitDeckActiveRecord = unitDeckActiveAccess.GetUnitDeckData();
            // The same Where/FirstOrDefault lookup runs three times, once for each of the unit id,
            // the unit master record and the user unit record.
            MatchingDataEntity.UnitMstId = unitDeckList.Where(record => record.deckNo == MatchingDataEntity.unitDeckActiveRecord.deckNo).
                FirstOrDefault<UnitDeck.UnitDeckMainData>().unitMstRecord.unitMstId;
            MatchingDataEntity.unitMstRecord = unitDeckList.Where(record => record.deckNo == MatchingDataEntity.unitDeckActiveRecord.deckNo).
                FirstOrDefault<UnitDeck.UnitDeckMainData>().unitMstRecord;
            MatchingDataEntity.userUnitDataRecord = unitDeckList.Where(record => record.deckNo == MatchingDataEntity.unitDeckActiveRecord.deckNo).
                FirstOrDefault<UnitDeck.UnitDeckMainData>().userUnitDataRecord;
            // Cost comes from the schedule's battle master, while matchType comes from the caller.
            MatchingDataEntity.cost = battleScheduleData.battleTopBattleMstDataEntity.cost;
            MatchingDataEntity.battleScheduleDataEntity = battleScheduleData;
            MatchingDataEntity.matchType = (int)matchType;
        }

        /// <summary>
        /// Unlike the other setters, this one leaves the unit fields of MatchingDataEntity
        /// untouched and takes the cost from the stage's private schedule.
        /// </summary>
        public static void SetPrivateMatchData(
            BattleTopEntity.BattlePrivateSelectStageEntity battlePrivateSelectStage,
            BattleMatchType matchType)
        {
            var unitDeckActiveAccess = new UnitDeckActiveAccess();
            MatchingDataEntity.unitDeckActiveRecord = unitDeckActiveAccess.GetUnitDeckData();
            MatchingDataEntity.battlePrivateSelectStageEntity = battlePrivateSelectStage;
            MatchingDataEntity.cost = battlePrivateSelectStage.privateMatchScheduleEntity.cost;
            MatchingDataEntity.matchType = (int)matchType;
        }

        /// <summary>
        /// This overload sets the unit fields from the active deck but not
        /// battlePrivateSelectStageEntity, and it fixes matchType to Private.
        /// </summary>
        public static void SetPrivateMatchData(
            BattleTopEntity.PrivateMatchScheduleEntity privateMatchScheduleEntity,
            List<UnitDeck.UnitDeckMainData> unitDeckList)
        {
            var unitDeckActiveAccess = new UnitDeckActiveAccess();
            MatchingDataEntity.unitDeckActiveRecord = unitDeckActiveAccess.GetUnitDeckData();
            MatchingDataEntity.UnitMstId = unitDeckList.Where(record => record.deckNo == MatchingDataEntity.unitDeckActiveRecord.deckNo).
                FirstOrDefault<UnitDeck.UnitDeckMainData>().unitMstRecord.unitMstId;
            MatchingDataEntity.unitMstRecord = unitDeckList.Where(record => record.deckNo == MatchingDataEntity.unitDeckActiveRecord.deckNo).
                FirstOrDefault<UnitDeck.UnitDeckMainData>().unitMstRecord;
            MatchingDataEntity.userUnitDataRecord = unitDeckList.Where(record => record.deckNo == MatchingDataEntity.unitDeckActiveRecord.deckNo).
                FirstOrDefault<UnitDeck.UnitDeckMainData>().userUnitDataRecord;
            MatchingDataEntity.cost = privateMatchScheduleEntity.cost;
            MatchingDataEntity.matchType = (int)BattleMatchType.Private;
        }

        /// <summary>
        /// Only UnitMstId is taken from the deck, so unitMstRecord and userUnitDataRecord keep
        /// whatever earlier values they had. matchType is fixed to Solo.
        /// </summary>
        public static void SetSoloBattleData(BattleTopEntity.BattleSoloMstEntity battleSoloMstEntity, List<UnitDeck.UnitDeckMainData> unitDeckList)
        {
            var unitDeckActiveAccess = new UnitDeckActiveAccess();
            MatchingDataEntity.unitDeckActiveRecord = unitDeckActiveAccess.GetUnitDeckData();
            MatchingDataEntity.UnitMstId = unitDeckList.Where(record => record.deckNo == MatchingDataEntity.unitDeckActiveRecord.deckNo).
                FirstOrDefault<UnitDeck.UnitDeckMainData>().unitMstRecord.unitMstId;
            MatchingDataEntity.battleSoloMstEntity = battleSoloMstEntity;
            MatchingDataEntity.cost = battleSoloMstEntity.cost;
            MatchingDataEntity.matchType = (int)BattleMatchType.Solo;
        }

        /// <summary>
        /// Builds one sprite entry per reward, in list order, so duplicate itemIds give duplicate
        /// entries.
        /// </summary>
        public static List<ItemIconLoader.ItemSpriteClass> GetItemSpriteClassList(List<BattleTopEntity.BattleRewardProbabilityEntity> BattleRewardProbabilityList)
        {
            var itemSpriteClass = new List<ItemIconLoader.ItemSpriteClass>();
            for (int i = 0; i < BattleRewardProbabilityList.Count; i++)
            {
                itemSpriteClass.Add(ItemIconLoader.Instance.GetItemSpriteClass(BattleRewardProbabilityList[i].itemId));
            }

            return itemSpriteClass;
        }

        /// <summary>
        /// Reads each trap's sprite from TrapIconLoader in list order. The icons are read, not
        /// loaded, here; AllDownloadBattleTrap is the loading path.
        /// </summary>
        public static Sprite[] GetTrapSpriteList(List<BattleTopEntity.StageTrapPriorityDataEntity> stageTrapPriorityDataEntity)
        {
            var spriteList = new List<Sprite>();
            for (int i = 0; i < stageTrapPriorityDataEntity.Count; i++)
            {
                spriteList.Add(TrapIconLoader.Instance.GetTrapSprite(stageTrapPriorityDataEntity[i].trapId));
            }

            return spriteList.ToArray();
        }

        /// <summary>
        /// Reads each CPU unit's sprite from UnitIconLoader, one per entry and in list order.
        /// </summary>
        public static Sprite[] GetUnitSpriteList(List<BattleTopEntity.BattleSoloCpuUnitEntity> battleSoloCpuUnitEntity)
        {
            var spriteList = new List<Sprite>();
            for (int i = 0; i < battleSoloCpuUnitEntity.Count; i++)
            {
                spriteList.Add(UnitIconLoader.Instance.GetUnitSprite(battleSoloCpuUnitEntity[i].unitMstId));
            }

            return spriteList.ToArray();
        }

        public static IEnumerator IsEnoughStamina(int cost)
        {
            // A cost of 0 sends no request: a locally built response with result = true is stored
            // at once, so callers can read userDataStaminaUpdateRes the same way on both paths.
            if (cost == 0)
            {
                userDataStaminaUpdateRes = new UserDataStaminaUpdateRes();
                userDataStaminaUpdateRes.result = true;
                yield break;
            }
            var apiCount = 1;
            UserService.IsEnoughStamina(cost,
                (res) =>
                {
                    // The server's response replaces the shared field before the counter drops, so
                    // it is in place when the wait loop exits.
                    userDataStaminaUpdateRes = res;
                    --apiCount;
                });

            while (apiCount > 0)
            {
                yield return null;
            }
        }

        public static IEnumerator UseStaminaRecoveryItem(int itemId)
        {
            var apiCount = 1;
            // The response is not read; the coroutine only waits for the item use to finish.
            UserService.useRecoveryStaminaItem(itemId,
                (res) =>
                {
                    --apiCount;
                });

            while (apiCount > 0)
            {
                yield return null;
            }
        }

        public static IEnumerator UseCoinRecoveryStamina()
        {
            var apiCount = 1;
            // The response is not read; the coroutine only waits for the coin recovery to finish.
            UserService.useCoinRecoveryStamina((res) =>
             {
                 --apiCount;
             });

            while (apiCount > 0)
            {
                yield return null;
            }
        }

        public static IEnumerator GetLastMultiBattleData()
        {
            var apiCount = 1;

            BattleService.GetLastMultiBattleData((res) =>
            {
                // The field is overwritten on every call, even when the response carries no
                // record.
                battleDataRecord = res.battleDataRecord;
                --apiCount;
            });

            while (apiCount > 0)
            {
                yield return null;
            }
        }

        public static IEnumerator GetIsEndLastBattle()
        {
            var apiCount = 1;

            BattleService.IsEndLastBattle((res) =>
            {
                IsEndLastBattle = res.isEnd;
                --apiCount;
            });

            while (apiCount > 0)
            {
                yield return null;
            }
        }

        /// <summary>
        /// Checks run in order: no record counts as ended, then a BattleEnd status, then whether
        /// the end time derived from the start time and the type's limit is past. For example, a
        /// Solo record that is not yet BattleEnd gets a limit of 180 and counts as ended once that
        /// derived time has passed.
        /// </summary>
        public static bool isEndLastBattle(BattleDataRecord battleDataRecord)
        {
            if (battleDataRecord == null)
            {
                return true;
            }

            if (battleDataRecord.status == (int)BattleStatus.BattleEnd)
            {
                return true;
            }

            if (SystemDataService.isPast
                (SystemDataService.GetTimeBattleEndTimeByStartTime
                    (getBattleMstLimitTime(battleDataRecord), battleDataRecord.startTime)))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Private and Solo matches get 180 and every other match type gets 30. The value goes to
        /// GetTimeBattleEndTimeByStartTime along with the start time.
        /// </summary>
        static int getBattleMstLimitTime(BattleDataRecord battleDataRecord)
        {
            if (battleDataRecord.matchType == (int)BattleMatchType.Private ||
                battleDataRecord.matchType == (int)BattleMatchType.Solo)
            {
                return 180;
            }
            return 30;
        }

        /// <summary>
        /// Produces one icon entry per CPU record, in order, and reuses a single UnitMstAccess for
        /// every lookup.
        /// </summary>
        public static List<UnitIcon.UnitIconData> GetConquestUnitIconDataList(List<BattleConquestCpuUnitMstRecord> battleConquestCpuUnitMstRecordList)
        {
            var unitMstAccess = new UnitMstAccess();
            var unitIconDataList = new List<UnitIcon.UnitIconData>();

            foreach (var battleConquestCpuUnitMstRecord in battleConquestCpuUnitMstRecordList)
            {
                // 画像初期化
                var sprite = UnitIconLoader.Instance.GetUnitSprite(battleConquestCpuUnitMstRecord.unitMstId);

                // The element comes from the unit master for the same unitMstId, so each id must
                // exist there or the .element read throws.
                unitIconDataList.Add(GetConquestUnitIconData(UnitIconLoader.Instance.GetUnitSprite(battleConquestCpuUnitMstRecord.unitMstId),
                                    unitMstAccess.GetDataByUnitMstId(battleConquestCpuUnitMstRecord.unitMstId).element));

            }

            return unitIconDataList;
        }

        /// <summary>
        /// Simply pairs a sprite with an element value; nothing else in the icon data is set.
        /// </summary>
        public static UnitIcon.UnitIconData GetConquestUnitIconData(Sprite speiteUnit, int element)
        {
            var unitIconData = new UnitIcon.UnitIconData();
            unitIconData.spriteUnit = speiteUnit;
            unitIconData.iElement = element;

            return unitIconData;
        }

        /// <summary>
        /// Medals the user holds, from the local user data (0 when there is none).
        /// </summary>
        public static int UserTotalMedal
        {
            get
            {
                // A new access object is created on every read, so the value reflects the local
                // data at the time of the call.
                var userData = new UserDataAccess().GetUserData();
                return userData != null ? userData.medal : 0;
            }
        }

        /// <summary>
        /// The stage's trap list from the trap priority master. The medal count and the rule do
        /// not change which traps a stage has.
        /// </summary>
        public static List<BattleTopEntity.StageTrapPriorityDataEntity> GetStageTrapPriorityDataEntity(int stageMstId, int userTotalMedal, BattleRuleType ruleType)
        {
            return RalvizoSingletonMonoBehaviour<BattleEntryCommonModel>.Instance.GetStageTrapPriorityDataEntityList(stageMstId);
        }

        /// <summary>
        /// Reads the stage's trap list (stage id as text), loads the trap icons, then hands the list
        /// to the callback.
        /// </summary>
        public static IEnumerator GetTrapPriorityData(string stageMstId, System.Action<List<BattleTopEntity.StageTrapPriorityDataEntity>> callback)
        {
            // int.Parse throws if the text is not a whole number.
            var trapList = RalvizoSingletonMonoBehaviour<BattleEntryCommonModel>.Instance.GetStageTrapPriorityDataEntityList(int.Parse(stageMstId));
            // The icons are loaded before the callback runs, so the receiver can read them from
            // TrapIconLoader right away. If the list is null, nothing loads and the callback
            // receives null.
            yield return AllDownloadBattleTrap(trapList);
            callback(trapList);
        }

        /// <summary>
        /// Loads the icon of every trap in the list into the trap icon cache; a null list loads
        /// nothing.
        /// </summary>
        public static IEnumerator AllDownloadBattleTrap(List<BattleTopEntity.StageTrapPriorityDataEntity> stageTrapPriorityDataEntityList)
        {
            if (stageTrapPriorityDataEntityList == null) yield break;
            foreach (var trap in stageTrapPriorityDataEntityList)
            {
                // Each load is awaited before the next one starts, so icons load one at a time.
                yield return TrapIconLoader.Instance.LoadTrapSpriteFromServer(trap.trapId);
            }
        }

        /// <summary>
        /// Loads the unit icon of every conquest CPU unit; a null list loads nothing.
        /// </summary>
        public static IEnumerator AllDownloadUnitChip(List<BattleConquestCpuUnitMstRecord> battleConquestCpuUnitMstRecordList)
        {
            if (battleConquestCpuUnitMstRecordList == null) yield break;
            foreach (var cpuUnit in battleConquestCpuUnitMstRecordList)
            {
                // Ids of zero or below are skipped, and no request is made for them.
                if (cpuUnit.unitMstId <= 0) continue;
                yield return UnitIconLoader.Instance.LoadUnitSpriteFromServer(cpuUnit.unitMstId);
            }
        }

        /// <summary>
        /// The lookup is delegated to the BattleEntryCommonModel singleton, keyed by battle master
        /// id.
        /// </summary>
        public static List<BattleConquestCpuUnitMstRecord> GetBattleConquestCpuUnitDataEntity(int battleMstId)
        {
            return RalvizoSingletonMonoBehaviour<BattleEntryCommonModel>.Instance.GetBattleConquestCpuUnitMstRecordList(battleMstId);
        }
    }
}
