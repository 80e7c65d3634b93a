/*
 * Builds, for each of five elements, the list of solo categories and stages the player can see,
 * from master data and the player's clear history. InitializeData first stores the history, reward
 * and stage lists in the static BattleEntrySoloDataEntity, and every later lookup here reads them
 * from there. For each element it then fetches the category records and drops any category whose
 * prerequisite category is not fully cleared. Rank-gated categories are kept but flagged as
 * locked. Inside each kept category, only stages whose prerequisite stage is cleared are listed.
 * The result is exposed as a dictionary keyed by element, and each value has the list shape that
 * BattleEntrySoloMiddleAreaList.InitializeView takes.
 */
using System.Collections.Generic;
using System.Linq;
using UniRx;

namespace Ralvizo
{
    /// <summary>
    /// ソロプレイトップのデータを扱うクラス
    /// </summary>
    public class BattleEntrySoloTopModel
    {
        private BattleDataAccess battleDataAccess;
        /// <summary>
        /// Null until InitializeData runs; afterwards it holds exactly the five element keys, and
        /// any of their lists may be empty.
        /// </summary>
        private Dictionary<ElementType, List<BattleTopEntity.BattleSoloCategoryStageListMstEntity>> battleSoloCategoryMstEntityDicList;

        /// <summary>
        /// Returns the field itself, so callers share the same dictionary and lists that a later
        /// InitializeData call replaces.
        /// </summary>
        public Dictionary<ElementType, List<BattleTopEntity.BattleSoloCategoryStageListMstEntity>> BattleSoloCategoryMstEntityDicList { get { return battleSoloCategoryMstEntityDicList; } }
        
        /// <summary>
        /// アプリケーション起動から一度だけ呼び出します
        /// </summary>
        public void InitializeData()
        {
            // Assigned here rather than at declaration, so every helper that queries
            // battleDataAccess works only after InitializeData.
            battleDataAccess = new BattleDataAccess();

            // History, reward and stage lists must be loaded first; the per-element build below
            // filters on all three.
            getBattleSoloUserTopMst();
            setBattleSoloCategoryMstEntityDicList();
        }

        private void getBattleSoloUserTopMst()
        {
            // Kept in the static holder because the row prefabs read the same history list when
            // they decide NEW and clear icons.
            BattleEntrySoloDataEntity.BattleSoloUserHistoryDataList = battleDataAccess.GetBattleSoloUserHistoryData();
            BattleEntrySoloDataEntity.BattleSoloRewardMstList = battleDataAccess.GetBattleSoloRewardMst();
            BattleEntrySoloDataEntity.BattleSoloMstList = battleDataAccess.GetBattleSoloMstList();
        }
        
        private void setBattleSoloCategoryMstEntityDicList()
        {
            // One entry per element, Fire to Dark; a new element type would need its own line
            // here.
            battleSoloCategoryMstEntityDicList = new Dictionary<ElementType, List<BattleTopEntity.BattleSoloCategoryStageListMstEntity>>();
            // An element with no open categories still gets its key, mapped to an empty list.
            battleSoloCategoryMstEntityDicList.Add(ElementType.Fire, getBattleSoloCategoryMstEntityList(ElementType.Fire));
            battleSoloCategoryMstEntityDicList.Add(ElementType.Water, getBattleSoloCategoryMstEntityList(ElementType.Water));
            battleSoloCategoryMstEntityDicList.Add(ElementType.Wind, getBattleSoloCategoryMstEntityList(ElementType.Wind));
            battleSoloCategoryMstEntityDicList.Add(ElementType.Light, getBattleSoloCategoryMstEntityList(ElementType.Light));
            battleSoloCategoryMstEntityDicList.Add(ElementType.Dark, getBattleSoloCategoryMstEntityList(ElementType.Dark));
        }

        private List<BattleTopEntity.BattleSoloCategoryStageListMstEntity> getBattleSoloCategoryMstEntityList(ElementType element)
        {
            List<BattleSoloCategoryMstRecord> list = getBattleSoloCategoryMstByElement(element);

            return getOpenCategoryStageData(list);
        }

        /// <summary>
        /// Categories whose prerequisite category is not fully cleared are left out; rank-gated
        /// ones are still included with the lock flag set, so they show as locked rows.
        /// </summary>
        private List<BattleTopEntity.BattleSoloCategoryStageListMstEntity> getOpenCategoryStageData(List<BattleSoloCategoryMstRecord> categoryList)
        {
            List<BattleTopEntity.BattleSoloCategoryStageListMstEntity> battleSoloCategoryMstEntityList = new List<BattleTopEntity.BattleSoloCategoryStageListMstEntity>();

            foreach (var category in categoryList)
            {
                if (isOpenCategory(category))
                {
                    // Stages are filtered for rank-locked categories too, so a locked row still
                    // lists its open stages.
                    var stageEntityList = getOpenStage(category);
                    var categoryEntity = new BattleTopEntity.BattleSoloCategoryMstEntity(category);
                    // Example: openConditionRank 10 with user rank 8 fails the rank check, so the
                    // entry is built with true and the row later shows "Rank10 で解放されます".
                    if (isOpenCategoryRank(category))
                    {
                        battleSoloCategoryMstEntityList.Add(new BattleTopEntity.BattleSoloCategoryStageListMstEntity(categoryEntity, stageEntityList, false));
                    }
                    else
                    {
                        battleSoloCategoryMstEntityList.Add(new BattleTopEntity.BattleSoloCategoryStageListMstEntity(categoryEntity, stageEntityList, true));
                    }
                }
            }

            return battleSoloCategoryMstEntityList;
        }

        private List<BattleTopEntity.BattleSoloMstEntity> getOpenStage(BattleSoloCategoryMstRecord category)
        {
            // The entities arrive sorted by categorySortNo, and the filter below keeps that order.
            List<BattleTopEntity.BattleSoloMstEntity> stageEntityList = getBattleSoloMstEntityList(category.categoryId);
            List<BattleTopEntity.BattleSoloMstEntity> list = new List<BattleTopEntity.BattleSoloMstEntity>();

            foreach (var stage in stageEntityList)
            {
                if (isOpenStage(stage))
                {
                    list.Add(stage);
                }
            }

            return list;
        }

        private bool isOpenCategory(BattleSoloCategoryMstRecord category)
        {
            ///開放conditionがない場合は開放されているとする
            if (category.openConditionCategoryId == 0)
                return true;

            // Every stage of the prerequisite category must have a cleared history; a prerequisite
            // with no stages counts as cleared.
            var soloMasterList = getBattleMstRecord(category.openConditionCategoryId);
            // Example: if the prerequisite has stages A and B, A is cleared and B has no history,
            // the loop returns false at B.
            foreach (var soloMaster in soloMasterList)
            {
                // Only the first history record matching the stage id is read.
                var userHistory = BattleEntrySoloDataEntity.BattleSoloUserHistoryDataList.Where(history => history.battleSoloMstId == soloMaster.battleSoloMstId).FirstOrDefault();
                if (userHistory == null || userHistory.isCleared == 0)
                {
                    return false;
                }
            }
            
            return true;
        }

        private bool isOpenCategoryRank(BattleSoloCategoryMstRecord category)
        {
            ///開放conditionがない場合は開放されているとする
            if (category.openConditionRank <= 1)
                return true;
            // A new UserDataAccess is created and user data is read for each category that has a
            // rank gate above 1; categories at rank 1 or below never reach this point.
            UserDataAccess userDataAccess = new UserDataAccess();
            var data = userDataAccess.GetUserData();

            // Without user data the category is treated as locked.
            if (data == null)
            {
                return false;
            }

            // The gate is inclusive: with openConditionRank 5, a user at rank 5 opens the category
            // and a user at rank 4 does not.
            if (category.openConditionRank <= data.rank)
                return true;

            return false;
        }

        private bool isOpenStage(BattleTopEntity.BattleSoloMstEntity soloMaster)
        {
            ///開放conditionがない場合は開放されているとする
            if (soloMaster.openConditionBattleSoloMstId == 0)
                return true;

            // A stage opens once its single prerequisite stage is cleared; uncleared stages are
            // dropped from the list, not shown locked.
            var userHistory = BattleEntrySoloDataEntity.BattleSoloUserHistoryDataList.Where(history => history.battleSoloMstId == soloMaster.openConditionBattleSoloMstId).FirstOrDefault();
            // Only isCleared is checked, so a prerequisite that was played but not cleared still
            // keeps this stage hidden.
            if (userHistory == null || userHistory.isCleared == 0)
            {
                return false;
            }
            
            return true;
        }

        private List<BattleTopEntity.BattleSoloMstEntity> getBattleSoloMstEntityList(int categoryId)
        {
            List<BattleTopEntity.BattleSoloMstEntity> list = new List<BattleTopEntity.BattleSoloMstEntity>();

             // Each stage master record becomes one entity, and the reward lookup runs against the
             // static reward list that InitializeData loaded.
             foreach (var mstRecord in getBattleMstRecord(categoryId))
             {
                 // Stages without a reward record get a null reward here.
                 var rewardRecord = BattleEntrySoloDataEntity.BattleSoloRewardMstList.Where(reward => reward.battleSoloMstId == mstRecord.battleSoloMstId).FirstOrDefault();

                 var record = new BattleTopEntity.BattleSoloMstEntity(mstRecord, rewardRecord);

                 list.Add(record);
             }

            return list;
        }
        
        /// <summary>
        /// データベースからクエリ属性を渡して、カテゴライズ情報を取得する
        /// </summary>
        /// <param name="element"></param>
        /// <returns></returns>
        private List<BattleSoloCategoryMstRecord> getBattleSoloCategoryMstByElement(ElementType element)
        {
            // The enum is passed as its int value, so category records must store the element with
            // the same numbering as ElementType.
            return battleDataAccess.GetBattleSoloCategoryMstByElement((int)element);
        }

        /// <summary>
        /// Reads the static stage list, so it returns an empty list for a category id that has no
        /// stages. isOpenCategory then counts such a prerequisite as cleared.
        /// </summary>
        private List<BattleSoloMstRecord> getBattleMstRecord(int categoryId)
        {
            // Sorted by categorySortNo so rows and the first-row tutorial target follow master
            // order.
            return BattleEntrySoloDataEntity.BattleSoloMstList.Where(record => record.categoryId == categoryId).OrderBy(o=>o.categorySortNo).ToList();
        }

    }
}
