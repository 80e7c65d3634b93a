/*
 * Fills one day row of the online schedule. SetUI writes the day label and fills one
 * BattleEntryOnlineTimePrefab per time slot, creating extra rows under transGrid when the pool
 * runs short. resetList hides every pooled row so the next fill starts from a blank day.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Ralvizo
{
    public class BattleEntryOnlineScheduleDayPrefab : MonoBehaviour
    {
        [SerializeField]
        Text textDay;

        [SerializeField]
        GameObject objListPrefab;

        [SerializeField]
        Transform transGrid;

        [SerializeField]
        List<BattleEntryOnlineTimePrefab> timePrefabList;

        /// <summary>
        /// Data for one time slot: the display fields in topMode, whether the battle uses the free
        /// format, and the already formatted time range.
        /// </summary>
        public class TopModeDay
        {
            public BattleEntryOnlineScheduleView.EntryTopMode topMode;
            public bool isFree;
            public string strTime;
        }

        /// <summary>
        /// Pooled rows are reused first; rows past the pooled count are instantiated and added
        /// to timePrefabList, so later calls reuse them and resetList hides them.
        /// </summary>
        public void SetUI(TopModeDay[] topModeDay, string strDay)
        {
            textDay.text = strDay;
            for (int i = 0, len = topModeDay.Length; i < len; i++)
            {
                // Rows past topModeDay.Length are left untouched, and they stay hidden because the
                // view calls resetList on each day before refilling it.
                if (timePrefabList.Count > i)
                {
                    timePrefabList[i].gameObject.SetActive(true);
                    Transform itemTrans = timePrefabList[i].gameObject.transform;
                    // Pooled rows get the same position and scale reset that a newly created row
                    // receives below.
                    itemTrans.localPosition = Vector3.zero;
                    itemTrans.localScale = Vector3.one;

                    BattleEntryOnlineTimePrefab battleEntryOnlineTimePrefab = timePrefabList[i];
                    battleEntryOnlineTimePrefab.Initialize(topModeDay[i]);
                }
                else
                {
                    GameObject prefabItemView = Instantiate(objListPrefab);
                    Transform itemTrans = prefabItemView.transform;
                    itemTrans.SetParent(this.transGrid);
                    itemTrans.localPosition = Vector3.zero;
                    itemTrans.localScale = Vector3.one;
                    BattleEntryOnlineTimePrefab battleEntryOnlineTimePrefab = prefabItemView.GetComponent<BattleEntryOnlineTimePrefab>();
                    battleEntryOnlineTimePrefab.Initialize(topModeDay[i]);
                    timePrefabList.Add(battleEntryOnlineTimePrefab);
                }
            }
        }
        
        public void resetList()
        {
            foreach (BattleEntryOnlineTimePrefab prefab in timePrefabList)
            {
                prefab.gameObject.SetActive(false);
            }
        }
    }
}
