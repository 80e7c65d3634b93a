/*
 * Builds the data for the private-match stage and rule screen. InitializeData looks up the
 * schedule that applies now, lists the stages assigned to that schedule with their trap priority
 * data, and builds the rule list from the BattleRuleType enum. The properties return these fields
 * as they are, so InitializeData must run before any of them is read, or they return null. Once a
 * stage and rule are picked, SetChoiceStageRule bundles them with a schedule into
 * BattlePrivateSelectStage, which stays null until then.
 */
using System;
using System.Collections.Generic;
using Lorroren.Common;

namespace Ralvizo
{
    public class BattleEntryStageModel
    {
        private BattleDataAccess battleDataAccess;
        private BattleTopEntity.PrivateMatchScheduleEntity privateMatchScheduleEntity;
        private List<BattleTopEntity.StageEntity> stageList;
        private List<BattleTopEntity.BattleRuleEntity> battleRuleEntityList;
        /// <summary>
        /// Null until SetChoiceStageRule runs; each call replaces it.
        /// </summary>
        private BattleTopEntity.BattlePrivateSelectStageEntity battlePrivateSelectStage;

        public BattleTopEntity.PrivateMatchScheduleEntity PrivateMatchScheduleEntity
        {
            get { return this.privateMatchScheduleEntity; }
        }

        /// <summary>
        /// Returns the stored list itself, so changes a caller makes to it are seen by every other
        /// reader.
        /// </summary>
        public List<BattleTopEntity.StageEntity> StageList
        {
            get { return this.stageList; }
        }

        public List<BattleTopEntity.BattleRuleEntity> BattleRuleEntityList
        {
            get { return this.battleRuleEntityList; }
        }

        public BattleTopEntity.BattlePrivateSelectStageEntity BattlePrivateSelectStage
        {
            get { return this.battlePrivateSelectStage; }
        }

        /// <summary>
        /// 画面表示に必要なデータを取得する
        /// </summary>
        public void InitializeData()
        {
            battleDataAccess = new BattleDataAccess();
            // Set before the stage list is built, because getStagePrivateMatchMstList reads this
            // entity's schedule id.
            privateMatchScheduleEntity = new BattleTopEntity.PrivateMatchScheduleEntity(battleDataAccess.GetPrivateMatchScheduleMstByNow());
            stageList = this.getStageList();
            battleRuleEntityList = this.getBattleRuleEntityList();
        }

        private List<BattleTopEntity.StageEntity> getStageList()
        {
            List<BattleTopEntity.StageEntity> stageList = new List<BattleTopEntity.StageEntity>();
            StageDataAccess stageDataAccess = new StageDataAccess();

            List<StagePrivateMatchMstRecord> stagePrivateMatchMstList = this.getStagePrivateMatchMstList(stageDataAccess);
            foreach (var stagePrivateMatchMstRecord in stagePrivateMatchMstList)
            {
                // One StageEntity is added per schedule row, in the order the rows come back, so a
                // stage listed twice in the schedule yields two entries.
                StageMstRecord stageMstRecord = stageDataAccess.GetStageMst(stagePrivateMatchMstRecord.stageMstId);
                List<BattleTopEntity.StageTrapPriorityDataEntity> stageTrapPriorityDataEntityList = 
                    RalvizoSingletonMonoBehaviour<BattleEntryCommonModel>.Instance.GetStageTrapPriorityDataEntityList(stagePrivateMatchMstRecord.stageMstId);

                BattleTopEntity.StageEntity stageEntity = new BattleTopEntity.StageEntity(stageMstRecord, stageTrapPriorityDataEntityList);
                stageList.Add(stageEntity);
            }
            return stageList;
        }

        private List<StagePrivateMatchMstRecord> getStagePrivateMatchMstList(StageDataAccess stageDataAccess)
        {
            return stageDataAccess.GetStagePrivateMatchMst(this.privateMatchScheduleEntity.privateMatchScheduleMstId);
        }

        private List<BattleTopEntity.BattleRuleEntity> getBattleRuleEntityList()
        {
            List<BattleTopEntity.BattleRuleEntity> battleRuleEntityList = new List<BattleTopEntity.BattleRuleEntity>();
            BattleTopEntity.BattleRuleEntity battleRuleEntity;

            foreach (BattleRuleType battleRuleType in Enum.GetValues(typeof(BattleRuleType)))
            {
                // Only enum members whose integer value is 1, 2 or 3 become rules; 0, negatives
                // and 4 or above are skipped. Entries follow the order Enum.GetValues returns,
                // which for these values is ascending.
                if ((int)battleRuleType > 0 && (int)battleRuleType < 4)
                {
                    battleRuleEntity = new BattleTopEntity.BattleRuleEntity((int)battleRuleType, BattleRuleTypeExt.DisplayName((int)battleRuleType));
                    battleRuleEntityList.Add(battleRuleEntity);
                }
            }
            return battleRuleEntityList;
        }

        /// <summary>
        /// ステージ、ルールが選択されたのでUIで選択されたルール情報を保管
        /// </summary>
        public void SetChoiceStageRule(BattleTopEntity.PrivateMatchScheduleEntity privateMatchScheduleEntity,
            BattleTopEntity.StageEntity stageEntity, BattleTopEntity.BattleRuleEntity battleRuleEntity)
        {
            // Uses the schedule passed in rather than the stored field, so the caller decides
            // which schedule is paired with the stage and rule.
            this.battlePrivateSelectStage = new BattleTopEntity.BattlePrivateSelectStageEntity(
                privateMatchScheduleEntity, stageEntity, battleRuleEntity);
        }

        public List<StagePrivateMatchMstRecord> getPrivateStageList()
        {

            // Repeats the current-schedule lookup with new data-access objects and reads none of
            // the stored fields, so it does not depend on InitializeData having run.
            BattleDataAccess battleDataAccess = new BattleDataAccess();
            PrivateMatchScheduleMstRecord record = battleDataAccess.GetPrivateMatchScheduleMstByNow();

            StageDataAccess stageAccess = new StageDataAccess();
            List<StagePrivateMatchMstRecord> privateMatchList = stageAccess.GetStagePrivateMatchMst(record.privateMatchScheduleMstId);

            return privateMatchList;
        }
    }
}
