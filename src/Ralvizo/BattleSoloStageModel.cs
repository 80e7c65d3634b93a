/*
 * Builds the data for one solo stage. InitializeData looks up the stage master and the stage's
 * trap priority list by stageMstId, and turns the CPU unit rows for battleSoloMstId into entities.
 * It bundles these with the passed category and solo entries. The result is read-only, null until
 * InitializeData runs, and replaced by each later call.
 */
using System.Collections.Generic;
using Ralvizo;

namespace Ralvizo
{
    /// <summary>
    /// ソロバトルデータを管理するクラス
    /// </summary>
    public class BattleSoloStageModel
    {
        private BattleDataAccess battleDataAccess;
        private BattleTopEntity.BattleSoloDataEntity battleSoloDataEntity;
        public BattleTopEntity.BattleSoloDataEntity BattleSoloDataEntity { get { return this.battleSoloDataEntity; } }

        /// <summary>
        /// データを初期化
        /// </summary>
        public void InitializeData(BattleTopEntity.BattleSoloCategoryMstEntity battleSoloCategoryMstEntity, BattleTopEntity.BattleSoloMstEntity battleSoloMstEntity)
        {
            this.battleDataAccess = new BattleDataAccess();
            BattleTopEntity.StageDataEntity stageDataEntity =
                new BattleTopEntity.StageDataEntity(
                    battleDataAccess.GetStageMst(battleSoloMstEntity.stageMstId));
            List<BattleTopEntity.StageTrapPriorityDataEntity> stageTrapPriorityDataEntity =
                RalvizoSingletonMonoBehaviour<BattleEntryCommonModel>.Instance
                .GetStageTrapPriorityDataEntityList(battleSoloMstEntity.stageMstId);
            List<BattleTopEntity.BattleSoloCpuUnitEntity> battleSoloCpuUnitEntityList =
                this.getBattleSoloCpuUnitEntityList(battleSoloMstEntity.battleSoloMstId);
            this.battleSoloDataEntity = new BattleTopEntity.BattleSoloDataEntity(battleSoloCategoryMstEntity,
                battleSoloMstEntity,
                stageDataEntity,
                stageTrapPriorityDataEntity,
                battleSoloCpuUnitEntityList);
        }

        /// <summary>
        /// ソロバトル敵リストを取得
        /// </summary>
        /// <param name="battleSoloMstId">ソロバトルマスタID</param>
        /// <returns>ソロバトル敵リスト</returns>
        private List<BattleTopEntity.BattleSoloCpuUnitEntity> getBattleSoloCpuUnitEntityList(int battleSoloMstId)
        {
            // One entity per CPU unit row, in the order returned; with no rows the list is empty.
            List<BattleTopEntity.BattleSoloCpuUnitEntity> myList = new List<BattleTopEntity.BattleSoloCpuUnitEntity>();
            List<BattleSoloCpuUnitMstRecord> isoloCpuUnitMstList = this.battleDataAccess.GetBattleSoloCpuUnitMstByBattleSoloMstId(battleSoloMstId);
            foreach (var battleSoloCpuUnitMstRecord in isoloCpuUnitMstList)
            {
                myList.Add(new BattleTopEntity.BattleSoloCpuUnitEntity(battleSoloCpuUnitMstRecord));
            }
            return myList;
        }
    }
}
