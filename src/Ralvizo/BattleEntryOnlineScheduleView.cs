/*
 * Lays out the online schedule as one row per day. Initialize hides every pooled day row, sorts
 * the model's entries by start time and splits them into runs that share the same startDate. Each
 * run goes to the day row at the matching index, reusing pooled rows before creating new ones.
 * Each entry becomes a TopModeDay with its time range, free flag, stage name, rule, description,
 * reward name and icons. Enabling the view clears scroll momentum one frame later.
 */
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Ralvizo
{
    public class BattleEntryOnlineScheduleView : MonoBehaviour
    {
        #region variable

        /// <summary>
        /// Display fields for one scheduled battle. This view never sets spriteColloseumClass, so
        /// it stays null for the rows built here.
        /// </summary>
        public class EntryTopMode
        {
            public string strStageName;
            public string strRule;
            public string strFlaver;
            public string strItemReward;
            public Sprite[] spriteGimmickIcon;
            public List<ItemIconLoader.ItemSpriteClass> itemSpriteClass = new List<ItemIconLoader.ItemSpriteClass>();
            public Sprite spriteColloseumClass; // コロシアムクラス画像
        }

        [SerializeField]
        GameObject objListPrefab;

        [SerializeField]
        Transform transGrid;

        [SerializeField]
        ScrollRect scrollRect;

        [SerializeField]
        List<BattleEntryOnlineScheduleDayPrefab> dayPrefabList;

        #endregion variable

        public void ResetView()
        {
            this.resetList();
        }

        public void Initialize(BattleEntryOnlineScheduleModel model)
        {
            this.resetList();

            // イベントスケジュール無い場合は何も表示させない
            if (model.ScheduleEntity.Count == 0)
            {
                // Returning here also protects getAllDailyList, which reads the first element and
                // needs at least one entry.
                return;
            }
            
            // Sorting by startDateTime places entries of the same day next to each other, which
            // the grouping below relies on. OrderBy keeps the model order for equal times.
            List<BattleTopEntity.BattleTopOnlineDataEntity> orderByList = model.ScheduleEntity.OrderBy(record => record.battleTopBattleMstDataEntity.startDateTime).ToList();
            List<List<BattleTopEntity.BattleTopOnlineDataEntity>> allDailyLists = this.getAllDailyList(orderByList);

            int indexNo = 0;
            foreach (List<BattleTopEntity.BattleTopOnlineDataEntity> scheduleList in allDailyLists)
            {
                this.makeList(scheduleList, indexNo);
                indexNo++;
            }
        }

        /// <summary>
        /// Groups consecutive entries by their startDate string. Dates A, A, B, A in that order
        /// would give three groups, so the input must already be sorted.
        /// </summary>
        List<List<BattleTopEntity.BattleTopOnlineDataEntity>> getAllDailyList(List<BattleTopEntity.BattleTopOnlineDataEntity> orderByList)
        {
            List<BattleTopEntity.BattleTopOnlineDataEntity> scheduleList = new List<BattleTopEntity.BattleTopOnlineDataEntity>();
            List<List<BattleTopEntity.BattleTopOnlineDataEntity>> allDailyList = new List<List<BattleTopEntity.BattleTopOnlineDataEntity>>();
            var firstOne = orderByList[0];
            string startDate = firstOne.battleTopBattleMstDataEntity.startDate;
            
            foreach (BattleTopEntity.BattleTopOnlineDataEntity battleTopOnlineDataEntity in orderByList)
            {
                if (startDate == battleTopOnlineDataEntity.battleTopBattleMstDataEntity.startDate)
                {
                    scheduleList.Add(battleTopOnlineDataEntity);
                }
                else
                {
                    // A change of date closes the current group and opens a new one that starts
                    // with this entry.
                    allDailyList.Add(scheduleList);
                    scheduleList = new List<BattleTopEntity.BattleTopOnlineDataEntity>();
                    scheduleList.Add(battleTopOnlineDataEntity);
                }
                startDate = battleTopOnlineDataEntity.battleTopBattleMstDataEntity.startDate;
            }

            // The loop never closes the last group, so it is added here. For dates A, A, B the
            // result is [[A, A], [B]].
            allDailyList.Add(scheduleList);
            
            return allDailyList;
        }

        private void makeList(List<BattleTopEntity.BattleTopOnlineDataEntity> scheduleList, int indexNo)
        {
            BattleEntryOnlineScheduleDayPrefab.TopModeDay[] entryTopMode = null;
            BattleEntryOnlineScheduleDayPrefab item;
            // Pooled day rows are reused first; rows beyond the pooled count are created here and
            // added to dayPrefabList, so later calls reuse them and resetList hides them.
            if (dayPrefabList.Count > indexNo)
            {
                dayPrefabList[indexNo].gameObject.SetActive(true);
                Transform itemTrans = dayPrefabList[indexNo].gameObject.transform;
                // Pooled day rows are re-parented to transGrid too, and their position and scale
                // are reset just as for a new row.
                itemTrans.SetParent(this.transGrid);
                itemTrans.localPosition = Vector3.zero;
                itemTrans.localScale = Vector3.one;

                item = dayPrefabList[indexNo];
                entryTopMode = new BattleEntryOnlineScheduleDayPrefab.TopModeDay[scheduleList.Count];
            }
            else
            {
                GameObject prefabItemView = Instantiate(this.objListPrefab);
                Transform itemTrans = prefabItemView.transform;
                itemTrans.SetParent(this.transGrid);
                itemTrans.localPosition = Vector3.zero;
                itemTrans.localScale = Vector3.one;

                item = prefabItemView.GetComponent<BattleEntryOnlineScheduleDayPrefab>();
                this.dayPrefabList.Add(item);
                entryTopMode = new BattleEntryOnlineScheduleDayPrefab.TopModeDay[scheduleList.Count];
            }

            for (int i = 0, len = scheduleList.Count; i < len; i++)
            {
                entryTopMode[i] = this.getTopModeDay(scheduleList[i]);
            }

            // The label uses the first entry's startDateTime with the ja-JP culture: two-digit
            // month and day, then the full Japanese weekday name in parentheses.
            item.SetUI(entryTopMode, scheduleList[0].battleTopBattleMstDataEntity.startDateTime.ToString("MM月dd日(dddd)", new CultureInfo("ja-JP")));
        }

        private BattleEntryOnlineScheduleDayPrefab.TopModeDay getTopModeDay(BattleTopEntity.BattleTopOnlineDataEntity scheduleData)
        {
            BattleEntryOnlineScheduleDayPrefab.TopModeDay topModeDay = new BattleEntryOnlineScheduleDayPrefab.TopModeDay();

            topModeDay.topMode = new EntryTopMode();
            // Only BattleFormat.Free counts as free. Any other format is shown in the colosseum
            // style by BattleEntryOnlineTimePrefab.
            topModeDay.isFree = scheduleData.battleTopBattleMstDataEntity.format == (int)BattleFormat.Free ? true : false;
            // startTime and endTime are joined as they are, with " 〜 " between them, and no
            // parsing or reformatting happens here.
            topModeDay.strTime = scheduleData.battleTopBattleMstDataEntity.startTime + " 〜 " + scheduleData.battleTopBattleMstDataEntity.endTime;
            topModeDay.topMode.strStageName = scheduleData.battleTopStageMstDataEntity.stageName;
            topModeDay.topMode.strRule = scheduleData.battleTopBattleMstDataEntity.ruleType.DisplayName();
            topModeDay.topMode.strFlaver = scheduleData.battleTopBattleMstDataEntity.description;
            topModeDay.topMode.strItemReward = scheduleData.battleRewardDataEntity.name;
            topModeDay.topMode.spriteGimmickIcon = BattleEntryTopLogic.GetTrapSpriteList(scheduleData.stageTrapPriorityDataEntityList);
            topModeDay.topMode.itemSpriteClass = BattleEntryTopLogic.GetItemSpriteClassList(scheduleData.battleRewardProbabilityEntityList);
            
            return topModeDay;
        }

        private void OnEnable()
        {
            this.StartCoroutine(this.stopScroll());
        }

        IEnumerator stopScroll()
        {
            yield return null;
            // Waits one frame after the view is enabled, then zeroes the ScrollRect velocity so
            // that earlier scrolling momentum does not carry over.
            this.scrollRect.velocity = Vector2.zero;
        }

        private void resetList()
        {
            foreach (BattleEntryOnlineScheduleDayPrefab prefab in this.dayPrefabList)
            {
                // Day rows and their time rows are only deactivated, not destroyed, so they stay
                // in the pools for reuse.
                prefab.gameObject.SetActive(false);
                prefab.resetList();
            }
        }
    }
}
