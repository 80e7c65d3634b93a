/*
 * Builds the entries shown on the online schedule page from the common battle data. Initialize
 * first creates empty collections. It then takes each online battle master returned for the day,
 * looks up its stage, reward, reward probability and stage trap records, and wraps them in one
 * BattleTopOnlineDataEntity. The lookups go through per-instance dictionaries, so each id is
 * requested from BattleEntryCommonModel at most once per table per Initialize. ScheduleEntity is
 * null until Initialize has run.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Ralvizo
{
    public class BattleEntryOnlineScheduleModel
    {
        List<BattleTopEntity.BattleTopOnlineDataEntity> scheduleEntity;
        Dictionary<int, StageMstRecord> stageMstDic;
        Dictionary<int, BattleRewardMstRecord> battleRewardMstDic;
        Dictionary<int, List<BattleRewardProbabilityMstRecord>> battleRewardProbabilityMstDic;
        /// <summary>
        /// Memo tables keyed by stage id or reward id. They live only as long as this model and
        /// start empty on each Initialize.
        /// </summary>
        Dictionary<int, List<StageTrapPriorityMstRecord>> stageTrapPriorityMstDic;

        /// <summary>
        /// プロパティ：スケジュールエンティティ
        /// </summary>
        public List<BattleTopEntity.BattleTopOnlineDataEntity> ScheduleEntity
        {
            get { return scheduleEntity; }
        }
        

        /// <summary>
        /// 初期化処理
        /// </summary>
        public void Initialize()
        {
            this.initializeLocalVariable();
            // The collections must exist before the schedule is filled, because the lookup helpers
            // read and write these dictionaries.
            this.setScheduleEntityEntity();
        }

        /// <summary>
        /// 変数初期化処理
        /// </summary>
        void initializeLocalVariable()
        {
            this.scheduleEntity = new List<BattleTopEntity.BattleTopOnlineDataEntity>();
            this.stageMstDic = new Dictionary<int, StageMstRecord>();
            this.battleRewardMstDic = new Dictionary<int, BattleRewardMstRecord>();
            this.battleRewardProbabilityMstDic = new Dictionary<int, List<BattleRewardProbabilityMstRecord>>();
            this.stageTrapPriorityMstDic = new Dictionary<int, List<StageTrapPriorityMstRecord>>();
        }
        
        /// <summary>
        /// 当日のオンラインバトルからスケジュールエンティティを設定
        /// </summary>
        void setScheduleEntityEntity()
        {
            // Entities are added in the order the common model returns them, and the view sorts
            // them by start time itself.
            List<BattleMstRecord> battleMstList = RalvizoSingletonMonoBehaviour<BattleEntryCommonModel>.Instance.GetOnlineBattleMstDuringTheDay();
            foreach (BattleMstRecord battleMst in battleMstList)
            {
                StageMstRecord stageMst = this.getStageMst(battleMst.stageMstId);
                BattleRewardMstRecord battleRewardMst = this.getBattleRewardMst(battleMst.battleRewardMstId);
                List<BattleRewardProbabilityMstRecord> battleRewardProbabilityMst = this.getBattleRewardProbabilityMst(battleMst.battleRewardMstId);
                List<StageTrapPriorityMstRecord> stageTrapPriorityMst = this.getStageTrapPriorityMst(battleMst.stageMstId);
                // Every entity starts as CommingSoon with an empty CPU unit list. Battles that
                // share a reward or stage id receive the same cached list instances, so changing
                // one of those lists changes it for all of them.
                BattleTopEntity.BattleTopOnlineDataEntity scheduleEntity = new BattleTopEntity.BattleTopOnlineDataEntity(
                    BattleOpenStatus.CommingSoon,
                    battleMst,
                    stageMst,
                    battleRewardMst,
                    battleRewardProbabilityMst,
                    stageTrapPriorityMst,
                    new List<BattleConquestCpuUnitMstRecord>()
                    );
                this.scheduleEntity.Add(scheduleEntity);
            }
        }
        
        /// <summary>
        /// ステージマスタを取得
        /// </summary>
        StageMstRecord getStageMst(int stageMstId)
        {
            // The first answer for an id is cached whatever it is. For example, battles on stages
            // 5, 5 and 7 lead to two GetStageMst calls, one for 5 and one for 7.
            if (this.stageMstDic.ContainsKey(stageMstId))
            {
                return this.stageMstDic[stageMstId];
            }

            StageMstRecord stageMst = RalvizoSingletonMonoBehaviour<BattleEntryCommonModel>.Instance.GetStageMst(stageMstId);
            this.stageMstDic.Add(stageMstId, stageMst);
            return stageMst;
        }
        
        /// <summary>
        /// 戦利品マスタを取得
        /// </summary>
        BattleRewardMstRecord getBattleRewardMst(int battleRewardMstId)
        {
            if (this.battleRewardMstDic.ContainsKey(battleRewardMstId))
            {
                return this.battleRewardMstDic[battleRewardMstId];
            }

            BattleRewardMstRecord battleRewardMst = RalvizoSingletonMonoBehaviour<BattleEntryCommonModel>.Instance.GetBattleRewardMst(battleRewardMstId);
            this.battleRewardMstDic.Add(battleRewardMstId, battleRewardMst);
            return battleRewardMst;
        }

        /// <summary>
        /// 戦利品の確率マスタを取得
        /// </summary>
        List<BattleRewardProbabilityMstRecord> getBattleRewardProbabilityMst(int battleRewardMstId)
        {
            // Keyed by battleRewardMstId like getBattleRewardMst, but kept in a separate table
            // because it caches the list of probability records rather than the reward record.
            if (this.battleRewardProbabilityMstDic.ContainsKey(battleRewardMstId))
            {
                return this.battleRewardProbabilityMstDic[battleRewardMstId];
            }

            List<BattleRewardProbabilityMstRecord> battleRewardProbabilityMst = RalvizoSingletonMonoBehaviour<BattleEntryCommonModel>.Instance.GetBattleRewardProbabilityMstList(battleRewardMstId);
            this.battleRewardProbabilityMstDic.Add(battleRewardMstId, battleRewardProbabilityMst);
            return battleRewardProbabilityMst;
        }
        
        /// <summary>
        /// ステージトラップ設定マスタを取得
        /// </summary>
        List<StageTrapPriorityMstRecord> getStageTrapPriorityMst(int stageMstId)
        {
            // Trap lists are cached per stage id, so all battles on one stage share one trap list.
            if (this.stageTrapPriorityMstDic.ContainsKey(stageMstId))
            {
                return this.stageTrapPriorityMstDic[stageMstId];
            }

            List<StageTrapPriorityMstRecord> stageTrapPriorityMst = RalvizoSingletonMonoBehaviour<BattleEntryCommonModel>.Instance.GetStageTrapPriorityMstList(stageMstId);
            this.stageTrapPriorityMstDic.Add(stageMstId, stageTrapPriorityMst);
            return stageTrapPriorityMst;
        }
    }
}
