/*
 * Reads battle-related master and user records through AppUtilty.GetData, either as whole tables
 * or narrowed by a predicate expression. Several lookups keep a full table in static lists on
 * UnitDataCacheEntity. Each of these calls CheckCacheReset, reloads the list only when it is null
 * or empty, and then filters in memory with LINQ. The other lookups query on every call.
 * battleMstList is shared by GetBattleMst, the free-battle and colosseum schedule lookups and the
 * guide-battle lookup, so whichever runs first fills it for all of them. Single-record lookups
 * return the first match, or the default when nothing matches.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Collections.Generic;
using Lorroren.Common;

namespace Ralvizo
{
    /// <summary>
    /// バトルデータアクセス
    /// </summary>
    public class BattleDataAccess
    {
        /// <summary>
        /// バトル共通マスタ取得
        /// </summary>
        public BattleCommonMstRecord GetBattleCommonMst(int battleCommonMstId)
        {
            // CheckCacheReset runs before the emptiness test, so whatever it does to the cached
            // lists is seen by the test below in the same call.
            UnitDataCacheEntity.CheckCacheReset();
            // An empty list is treated the same as a missing one, so a table that loads with zero
            // rows is fetched again on every call.
            if (UnitDataCacheEntity.battleCommonMstList == null || UnitDataCacheEntity.battleCommonMstList.Count == 0)
            {
                // The whole table is cached unfiltered, so later calls with any id are answered
                // from memory.
                UnitDataCacheEntity.battleCommonMstList = AppUtilty.GetData<BattleCommonMstRecord>(this);
            }
            // Linear scan of the cached list; if two rows share the id, the one earlier in list
            // order wins.
            return UnitDataCacheEntity.battleCommonMstList
                .Where(w => w.battleCommonMstId == battleCommonMstId)
                .FirstOrDefault();
        }

        /// <summary>
        /// バトルマスタ全件取得
        /// </summary>
        public List<BattleMstRecord> GetAllListBattleMst()
        {
            // Not cached here; every call goes to GetData. GetBattleMst and the schedule lookups
            // use it to fill the shared battleMstList.
            return AppUtilty.GetData<BattleMstRecord>(this);
        }

        /// <summary>
        /// バトルマスタ
        /// </summary>
        public BattleMstRecord GetBattleMst(int battleMstId)
        {
            UnitDataCacheEntity.CheckCacheReset();
            if (UnitDataCacheEntity.battleMstList == null || UnitDataCacheEntity.battleMstList.Count == 0)
            {
                // Fills the same battleMstList that the free, colosseum and guide lookups read, so
                // loading here saves them a fetch.
                UnitDataCacheEntity.battleMstList = GetAllListBattleMst();
            }

            return UnitDataCacheEntity.battleMstList
                .Where(w => w.battleMstId == battleMstId)
                .FirstOrDefault();
        }

        /// <summary>
        /// バトルTipsマスタ
        /// </summary>
        public List<BattleTipMstRecord> GetBattleTipMstByTipTypeAndFormat(int tipType, int battleFormat)
        {
            // Both conditions must hold; the predicate is handed to GetData as an expression tree,
            // and the result is not cached.
            Expression<Func<BattleTipMstRecord, bool>> cond = w => w.format == battleFormat && w.tipType == tipType;
            return AppUtilty.GetData<BattleTipMstRecord>(this, cond);
        }

        /// <summary>
        /// バトルTipsマスタ
        /// </summary>
        public BattleTipMstRecord GetBattleTipMst(int battleTipMstId)
        {
            Expression<Func<BattleTipMstRecord, bool>> cond = w => w.battleTipMstId == battleTipMstId;
            // If several rows share the id, the first in the order GetData returns is used.
            return AppUtilty.GetData<BattleTipMstRecord>(this, cond).FirstOrDefault();
        }
        
        /// <summary>
        /// バトルチュートリアルマスタ取得
        /// </summary>
        public List<BattleTutorialMstRecord> GetAllListBattleTutorialMst()
        {
            return AppUtilty.GetData<BattleTutorialMstRecord>(this);
        }

        /// <summary>
        /// ステージマスタ取得
        /// </summary>
        public List<StageMstRecord> GetAllListStageMst()
        {
            return AppUtilty.GetData<StageMstRecord>(this);
        }

        /// <summary>
        /// ステージマスタ
        /// </summary>
        public StageMstRecord GetStageMst(int stageMstId)
        {
            UnitDataCacheEntity.CheckCacheReset();
            if (UnitDataCacheEntity.stageMstList == null || UnitDataCacheEntity.stageMstList.Count == 0)
            {
                // Caches the full stage table; the id filter below runs in memory.
                UnitDataCacheEntity.stageMstList = GetAllListStageMst();
            }

            return UnitDataCacheEntity.stageMstList
                .Where(w => w.stageMstId == stageMstId)
                .FirstOrDefault();
        }
        
        /// <summary>
        /// ステージトラップ配置優先度マスタ取得
        /// </summary>
        public List<StageTrapPriorityMstRecord> GetStageTrapPriorityMst(int stageMstId)
        {
            UnitDataCacheEntity.CheckCacheReset();
            if (UnitDataCacheEntity.StageTrapPriorityMstList == null || UnitDataCacheEntity.StageTrapPriorityMstList.Count == 0)
            {
                UnitDataCacheEntity.StageTrapPriorityMstList = AppUtilty.GetData<StageTrapPriorityMstRecord>(this);
            }
            // OrderBy is a stable sort, so rows with equal priority keep their cached order.
            // ToList returns a new list, so callers can add or remove items without changing the
            // cache.
            return UnitDataCacheEntity.StageTrapPriorityMstList
                .Where(w => w.stageMstId == stageMstId)
                .OrderBy(o => o.priority)
                .ToList();
        }

        /// <summary>
        /// バトル報酬確率
        /// プレイヤー・カード報酬
        /// </summary>
        public List<BattleRewardProbabilityMstRecord> GetBattleRewardProbabilityMst(int battleRewardMstId)
        {
            UnitDataCacheEntity.CheckCacheReset();
            if (UnitDataCacheEntity.battleRewardProbabilityMstList == null || UnitDataCacheEntity.battleRewardProbabilityMstList.Count == 0)
            {
                UnitDataCacheEntity.battleRewardProbabilityMstList = AppUtilty.GetData<BattleRewardProbabilityMstRecord>(this);
            }
            // Rows whose priority is zero or negative are dropped;
            // GetBattleRewardProbabilityMstAll shares the same cache but keeps them. No match
            // gives an empty list, not null.
            return UnitDataCacheEntity.battleRewardProbabilityMstList
                .Where(w => w.battleRewardMstId == battleRewardMstId &&
                    w.priority > 0)
                .ToList();
        }
        /// <summary>
        /// バトル報酬確率
        /// プレイヤー・カード報酬(優先度も含めて全件返す)
        /// </summary>
        public List<BattleRewardProbabilityMstRecord> GetBattleRewardProbabilityMstAll(int battleRewardMstId)
        {
            // Uses the same cached list as GetBattleRewardProbabilityMst, so either method can
            // fill it for the other.
            UnitDataCacheEntity.CheckCacheReset();
            if (UnitDataCacheEntity.battleRewardProbabilityMstList == null || UnitDataCacheEntity.battleRewardProbabilityMstList.Count == 0)
            {
                UnitDataCacheEntity.battleRewardProbabilityMstList = AppUtilty.GetData<BattleRewardProbabilityMstRecord>(this);
            }
            // Only the id is tested, so rows of every priority, zero included, are returned.
            return UnitDataCacheEntity.battleRewardProbabilityMstList
                .Where(w => w.battleRewardMstId == battleRewardMstId)
                .ToList();
        }
        /// <summary>
        /// Looks up one reward master row by id, from the whole table cached in
        /// battleRewardMstList.
        /// </summary>
        public BattleRewardMstRecord GetBattleRewardMst(int battleRewardMstId)
        {
            UnitDataCacheEntity.CheckCacheReset();
            if (UnitDataCacheEntity.battleRewardMstList == null || UnitDataCacheEntity.battleRewardMstList.Count == 0)
            {
                UnitDataCacheEntity.battleRewardMstList = AppUtilty.GetData<BattleRewardMstRecord>(this);
            }
            return UnitDataCacheEntity.battleRewardMstList
               .Where(w => w.battleRewardMstId == battleRewardMstId)
               .FirstOrDefault();
        }
        #region 共有戦隊争奪戦、フリーバトル
        /// <summary>
        /// 本日開催のバトルマスタを取得
        /// </summary>
        public List<BattleMstRecord> GetBattleMstDuringTheDay()
        {
            // The lower bound comes from SystemDataService.GetTimeByAgoDays(1). A row passes only
            // if its startTime is at or before that value and its endTime is after now.
            var oneDayAgo = SystemDataService.GetTimeByAgoDays(1);
            var now = AppUtilty.Now;
            Expression<Func<BattleMstRecord, bool>> cond = w => w.startTime <= oneDayAgo && w.endTime > now;
            // Queried fresh each call instead of from battleMstList. Results are sorted by
            // startTime, then by format when start times are equal.
            return AppUtilty.GetData<BattleMstRecord>(this, cond).OrderBy(o => o.startTime).ThenBy(o => o.format).ToList();
        }

        /// <summary>
        /// フリーバトルの開催バトルマスタを取得
        /// </summary>
        public BattleMstRecord GetBattleMstToHeldFreeBattle()
        {
            // now is read once, so every row is compared against the same instant.
            var now = AppUtilty.Now;
            UnitDataCacheEntity.CheckCacheReset();
            if (UnitDataCacheEntity.battleMstList == null || UnitDataCacheEntity.battleMstList.Count == 0)
            {
                UnitDataCacheEntity.battleMstList = GetAllListBattleMst();
            }
            // The window includes its start and excludes its end. A row whose endTime equals now
            // no longer counts. If several free rows overlap now, the first in cached order is
            // returned, since no sort is applied.
            return UnitDataCacheEntity.battleMstList
                .Where(w => w.format == (int)BattleFormat.Free &&
                    w.startTime <= now &&
                    w.endTime > now
                    )
                .FirstOrDefault();
        }

        /// <summary>
        /// 共有戦隊争奪戦 本日開催バトルマスタを取得
        /// </summary>
        public BattleMstRecord GetBattleMstToHeldColosseum()
        {
            // now is read once, so every row is compared against the same instant.
            var now = AppUtilty.Now;
            UnitDataCacheEntity.CheckCacheReset();
            if (UnitDataCacheEntity.battleMstList == null || UnitDataCacheEntity.battleMstList.Count == 0)
            {
                UnitDataCacheEntity.battleMstList = GetAllListBattleMst();
            }
            // Same window test as the free-battle lookup, restricted to the colosseum format. The
            // start is inclusive and the end is exclusive.
            return UnitDataCacheEntity.battleMstList
                .Where(w => w.format == (int)BattleFormat.Colosseum &&
                    w.startTime <= now &&
                    w.endTime > now)
                .FirstOrDefault();
        }

        /// <summary>
        /// フリーバトルの次回開催バトルマスタを取得
        /// </summary>
        public BattleMstRecord GetBattleMstNextFreeBattle()
        {
            // now is read once, so every row is compared against the same instant.
            var now = AppUtilty.Now;
            UnitDataCacheEntity.CheckCacheReset();
            if (UnitDataCacheEntity.battleMstList == null || UnitDataCacheEntity.battleMstList.Count == 0)
            {
                UnitDataCacheEntity.battleMstList = GetAllListBattleMst();
            }
            // The first future free row in cached list order is returned. It is the earliest start
            // only if the list is already ordered by startTime.
            return UnitDataCacheEntity.battleMstList
                .Where(w => w.format == (int)BattleFormat.Free &&
                    w.startTime > now)
                .FirstOrDefault();
        }

        /// <summary>
        /// 共有戦隊争奪戦 次回開催バトルマスタを取得
        /// </summary>
        public BattleMstRecord GetBattleMstNextColosseumBattle()
        {
            // now is read once, so every row is compared against the same instant.
            var now = AppUtilty.Now;
            UnitDataCacheEntity.CheckCacheReset();
            if (UnitDataCacheEntity.battleMstList == null || UnitDataCacheEntity.battleMstList.Count == 0)
            {
                UnitDataCacheEntity.battleMstList = GetAllListBattleMst();
            }
            // The first colosseum row starting after now, in cached list order; no sort by
            // startTime is applied.
            return UnitDataCacheEntity.battleMstList
                .Where(w => w.format == (int)BattleFormat.Colosseum &&
                    w.startTime > now)
                .FirstOrDefault();
        }
        #endregion

        #region バトル&ソロ

        /// <summary>
        /// ガイドバトルのバトルマスタを取得
        /// </summary>
        public BattleMstRecord GetBattleMstGuideBattle()
        {
            UnitDataCacheEntity.CheckCacheReset();
            if (UnitDataCacheEntity.battleMstList == null || UnitDataCacheEntity.battleMstList.Count == 0)
            {
                UnitDataCacheEntity.battleMstList = GetAllListBattleMst();
            }
            // Selects the row whose id equals BattleCommonConst.GUIDE_BATTLE_MST_ID from the
            // shared cache; the result is the default if that row is absent.
            return UnitDataCacheEntity.battleMstList
                .Where(w => w.battleMstId == BattleCommonConst.GUIDE_BATTLE_MST_ID)
                .FirstOrDefault();
        }

        /// <summary>
        /// バトル&ソロ狩場分類マスタを取得
        /// </summary>
        public List<BattleSoloCategoryMstRecord> GetBattleSoloCategoryMstByElement(int elementId)
        {
            Expression<Func<BattleSoloCategoryMstRecord, bool>> cond = w => w.elementId == elementId;
            // Queried fresh each call and ordered ascending by sortNo.
            return AppUtilty.GetData<BattleSoloCategoryMstRecord>(this, cond).OrderBy(o => o.sortNo).ToList();
        }

        /// <summary>
        /// バトル&ソロ狩場分類マスタを取得
        /// </summary>
        public BattleSoloCategoryMstRecord GetBattleSoloCategoryMstByCategoryId(int categoryId)
        {
            Expression<Func<BattleSoloCategoryMstRecord, bool>> cond = w => w.categoryId == categoryId;
            // The first row with the category id in GetData order, or the default if there is
            // none.
            return AppUtilty.GetData<BattleSoloCategoryMstRecord>(this, cond).FirstOrDefault();
        }

        /// <summary>
        /// バトル&ソロマスタを取得
        /// </summary>
        public List<BattleSoloMstRecord> GetBattleSoloMstList()
        {
            return AppUtilty.GetData<BattleSoloMstRecord>(this);
        }

        /// <summary>
        /// バトル&ソロマスタを取得
        /// </summary>
        public BattleSoloMstRecord GetBattleSoloMst(int battleSoloMstId)
        {
            Expression<Func<BattleSoloMstRecord, bool>> cond = w => w.battleSoloMstId == battleSoloMstId;
            // Sorting before FirstOrDefault means that, when several rows share the id, the one
            // with the lowest categorySortNo is returned.
            return AppUtilty.GetData<BattleSoloMstRecord>(this, cond).OrderBy(o => o.categorySortNo).FirstOrDefault();
        }

        /// <summary>
        /// バトル&ソロマスタを取得
        /// </summary>
        public List<BattleSoloMstRecord> GetBattleSoloMstByCategoryId(int categoryId)
        {
            Expression<Func<BattleSoloMstRecord, bool>> cond = w => w.categoryId == categoryId;
            // All rows of the category, ordered ascending by categorySortNo.
            return AppUtilty.GetData<BattleSoloMstRecord>(this, cond).OrderBy(o => o.categorySortNo).ToList();
        }
        
        /// <summary>
        /// 現在開催中のプライベートマッチスケジュールマスタを取得
        /// </summary>
        public PrivateMatchScheduleMstRecord GetPrivateMatchScheduleMstByNow()
        {
            // AppUtilty.Now sits inside the expression tree rather than in a local, so it is read
            // when the predicate is evaluated. The two comparisons read it separately.
            Expression<Func<PrivateMatchScheduleMstRecord, bool>> cond =
                w => w.startTime <= AppUtilty.Now && w.endTime > AppUtilty.Now;

            // If several schedules overlap now, the first in GetData order is used.
            return AppUtilty.GetData<PrivateMatchScheduleMstRecord>(this, cond).FirstOrDefault();
        }

        /// <summary>
        /// バトル&ソロCPUユニットマスタを取得
        /// </summary>
        public List<BattleSoloCpuUnitMstRecord> GetBattleSoloCpuUnitMstByBattleSoloMstId(int battleSoloMstId)
        {
            Expression<Func<BattleSoloCpuUnitMstRecord, bool>> cond = w => w.battleSoloMstId == battleSoloMstId;
            // Not sorted; rows come in the order GetData returns them.
            return AppUtilty.GetData<BattleSoloCpuUnitMstRecord>(this, cond);
        }
        /// <summary>
        /// バトルCPU移動パターンマスタ取得
        /// </summary>
        public List<BattleCpuMovePatternMstRecord> GetAllListBattleCpuMovePatternMst()
        {
            // Whole table with no filter and no cache.
            return AppUtilty.GetData<BattleCpuMovePatternMstRecord>(this);
        }

        /// <summary>
        /// バトルCPU移動パターン経路マスタ取得
        /// </summary>
        public List<BattleCpuMovePatternDetailMstRecord> GetAllListBattleCpuMovePatternDetailMst()
        {
            // Whole table with no filter and no cache.
            return AppUtilty.GetData<BattleCpuMovePatternDetailMstRecord>(this);
        }

        /// <summary>
        /// バトル&ソロ報酬マスタを取得
        /// </summary>
        public List<BattleSoloRewardMstRecord> GetBattleSoloRewardMst()
        {
            return AppUtilty.GetData<BattleSoloRewardMstRecord>(this);
        }

        /// <summary>
        /// バトル&ソロ報酬マスタを取得
        /// </summary>
        public BattleSoloRewardMstRecord GetBattleSoloRewardMstByBattleSoloMstId(int battleSoloMstId)
        {
            Expression<Func<BattleSoloRewardMstRecord, bool>> cond = w => w.battleSoloMstId == battleSoloMstId;
            // The first reward row for the given solo battle id, or the default if there is none.
            return AppUtilty.GetData<BattleSoloRewardMstRecord>(this, cond).FirstOrDefault();
        }

        /// <summary>
        /// バトル&ソロユーザ履歴データを取得
        /// </summary>
        public List<BattleSoloUserHistoryDataRecord> GetBattleSoloUserHistoryData()
        {
            // Returns every stored history row, uncached.
            return AppUtilty.GetData<BattleSoloUserHistoryDataRecord>(this);
        }

        /// <summary>
        /// バトル&ソロユーザ履歴データを取得
        /// </summary>
        public BattleSoloUserHistoryDataRecord GetBattleSoloUserHistoryDataByBattleSoloMstId(int battleSoloMstId)
        {
            Expression<Func<BattleSoloUserHistoryDataRecord, bool>> cond = w => w.battleSoloMstId == battleSoloMstId;
            // The history row for one solo battle id, or the default if none is stored.
            return AppUtilty.GetData<BattleSoloUserHistoryDataRecord>(this, cond).FirstOrDefault();
        }

        /// <summary>
        /// バトル&ソロ初回引換データを取得
        /// </summary>
        public List<BattleFirstRelationRewardDataRecord> GetBattleFirstRelationRewardData()
        {
            return AppUtilty.GetData<BattleFirstRelationRewardDataRecord>(this);
        }

        /// <summary>
        /// バトル&ソロ初回引換データを取得
        /// </summary>
        public int GetBattleFirstRelationRewardCount(BattleFirstRelationMatchType matchType)
        {
            Expression<Func<BattleFirstRelationRewardDataRecord, bool>> cond = w => w.rewardMatchType == (int)matchType;
            // The enum is compared as its int value. The result is the number of matching rows, so
            // zero means none.
            return AppUtilty.GetData<BattleFirstRelationRewardDataRecord>(this, cond).Count;
        }

        /// <summary>
        /// バトル&ソロチュートリアルデータを取得
        /// </summary>
        public List<BattleSoloMstRecord> GetTutorialBattleSoloMst()
        {
            // Any nonzero tutorialType qualifies, so all tutorial kinds are returned together.
            Expression<Func<BattleSoloMstRecord, bool>> cond = w => w.tutorialType != 0;
            return AppUtilty.GetData<BattleSoloMstRecord>(this, cond);
        }

        /// <summary>
        /// バトルプレイヤー戦績データを取得
        /// </summary>
        public BattleUserCareerDataRecord GetBattleUserCareerDataRecord(int userId)
        {
            Expression<Func<BattleUserCareerDataRecord, bool>> cond = w => w.userId == userId;
            // The first career row for the user id, or the default when none is stored.
            return AppUtilty.GetData<BattleUserCareerDataRecord>(this, cond).FirstOrDefault();
        }
        /// <summary>
        /// Returns the conquest CPU unit rows whose battleMstId matches, queried fresh each call
        /// and left unsorted.
        /// </summary>
        public List<BattleConquestCpuUnitMstRecord> GetBattleConquestCpuUnitMstRecord(int battleMstId)
        {
            Expression<Func<BattleConquestCpuUnitMstRecord, bool>> cond = w => w.battleMstId == battleMstId;
            return AppUtilty.GetData<BattleConquestCpuUnitMstRecord>(this, cond);
        }
        #endregion

        #region デバッグ処理

        ///<summary>
        /// ソロバトルのローカルに保存されている履歴データを削除
        ///</summary>
        public void DeleteBattleSoloHistoryDataForDebug()
        {
            // Goes straight to the LocalDBManager singleton rather than through AppUtilty. It
            // removes every stored BattleSoloUserHistoryDataRecord, not just the rows for one
            // battle.
            SingletonMonoBehaviour<LocalDBManager>.Instance.DeleteAll<BattleSoloUserHistoryDataRecord>();
        }

        #endregion
    }
}
