/*
 * Builds one element's category rows under transGrid and records whether any row has a NEW stage.
 * InitializeView clears old rows, builds and fills each row, then shows objNoOpen when every row
 * is fully cleared. The clear check must run after the rows are built because it reads the row
 * list that makeList fills. For element 1 only, it also points the tutorial lead at the last row
 * and at that row's first stage.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UniRx;

namespace Ralvizo
{
    /// <summary>
    /// 中区分の属性内の構成要素(ボス等)のリストを管理するクラス
    /// 1クエスト内の(ボス等)個別リストを管理する
    /// </summary>
    public class BattleEntrySoloMiddleAreaList : MonoBehaviour
    {
        //prefab
        [SerializeField]
        GameObject objListPrefab;
        
        [SerializeField]
        GameObject objNoOpen;

        [SerializeField]
        Transform transGrid;

        /// <summary>
        /// Passed to every row's SetUI; the value 1 alone turns on the tutorial lead in makeList.
        /// </summary>
        [SerializeField]
        [IntLabel("属性1~5")]
        int iElement;

        /// <summary>
        /// NEWアイコン等のステータスからBGM再生の判断をするため保持する
        /// </summary>
        List<BattleEntrySoloMiddleAreaListPrefab> battleEntrySoloMiddleAreaListPrefabList = new List<BattleEntrySoloMiddleAreaListPrefab>();

        /// <summary>
        /// ListアイテムにNEWが1つでもあるかどうかステータス
        /// </summary>
        public bool IsExistNew { get; private set; }
        
        public void InitializeView(List<BattleTopEntity.BattleSoloCategoryStageListMstEntity> battleSoloCategoryMstEntityList)
        {
            resetData();

            // Each row's own MakeList and SetUI run before its NEW flag is read, so a rank-locked
            // row, whose setIcon clears its flag, adds no NEW here.
            makeList(battleSoloCategoryMstEntityList);

            // An empty category list gives true, since isAllAreaCleared finds no uncleared row, so
            // objNoOpen shows.
            setActiveNoOpen(isAllAreaCleared());
        }

        private void makeList(List<BattleTopEntity.BattleSoloCategoryStageListMstEntity> battleSoloCategoryMstEntityList)
        {
            foreach (var battleSoloCategoryMstEntity in battleSoloCategoryMstEntityList)
            {
                var prefab = makeBattleInfoPrefab();
                prefab.MakeList(battleSoloCategoryMstEntity);
                prefab.SetUI(battleSoloCategoryMstEntity.battleSoloCategoryMstEntity.categoryName, iElement);
                setIsExistNew(prefab);
                battleEntrySoloMiddleAreaListPrefabList.Add(prefab);
            }

            // Only element 1 gets the tutorial lead, aimed at the last category row and its first
            // stage; this indexes Count-1, so it is skipped when the category list is empty.
            if(iElement==1 && battleEntrySoloMiddleAreaListPrefabList.Count > 0)
            {
                SetTutorialLead();
                battleEntrySoloMiddleAreaListPrefabList[battleEntrySoloMiddleAreaListPrefabList.Count-1].SetTutorialLead();
            }
        }

        private void SetTutorialLead()
        {
            // Step 1 of the lead targets the last row; its only caller checks first that the list
            // is not empty, so Count - 1 is a valid index.
            TutorialLeadView.Instance.SetTarget(battleEntrySoloMiddleAreaListPrefabList[battleEntrySoloMiddleAreaListPrefabList.Count - 1].gameObject,1);
        }

        private void setIsExistNew(BattleEntrySoloMiddleAreaListPrefab listPrefab)
        {
            // Latches: once any row reports NEW, later rows cannot clear it; rows false, true,
            // false leave true.
            if (IsExistNew)
                return;

            IsExistNew = listPrefab.IsExistNew;
        }

        private BattleEntrySoloMiddleAreaListPrefab makeBattleInfoPrefab()
        {
            var obj = GameObject.Instantiate(objListPrefab);

            var tra = obj.transform;
            tra.SetParent(transGrid);
            
            // SetParent keeps world position by default, so scale and position are reset to seat
            // the row at the grid's origin at normal size.
            tra.localScale = Vector3.one;
            tra.localPosition = Vector3.zero;
            
            return obj.GetComponent<BattleEntrySoloMiddleAreaListPrefab>();
        }

        private void resetData()
        {
            // Starts at index 1, so the grid's first child is kept; with 4 children, children 1 to
            // 3 are destroyed. Destroy is deferred to the end of the frame.
            for (int i = 1, count = transGrid.childCount; i < count; i++ )
            {
                GameObject.Destroy(transGrid.GetChild(i).gameObject);
            }
        }

        private bool isAllAreaCleared()
        {
            foreach (var prefab in battleEntrySoloMiddleAreaListPrefabList)
            {
                // Returns on the first row that is not all cleared.
                if (!prefab.IsAllCleared)
                    return false;
            }

            return true;
        }

        private void setActiveNoOpen(bool isActive)
        {
            objNoOpen.SetActive(isActive);
        }
    }
}
