/*
 * Keeps static lists of master records and a per-id user unit dictionary, tied to the local
 * resource entry version recorded at the last reset. CheckCacheReset is the entry point. When the
 * recorded version no longer matches ResourceEntryHelper.LocalResourceEntryVersion, it replaces
 * every list with an empty one and then records the current version. Callers can then refill the
 * lists and have them treated as current. userUnitDataDic is not part of the reset.
 */
namespace Ralvizo
{
    using System.Collections.Generic;

    /// <summary>
    /// @@@.MstData.MasterCacheEntityの模倣
    /// </summary>
    public static class UnitDataCacheEntity
    {
        /// <summary>
        /// prev cachedLocalResourceEntryVersion
        /// </summary>
        static float cachedLocalResourceEntryVersion = 0;

        /// <summary>
        /// cache reuse status
        /// </summary>
        public static bool CanUseCachedMaster
        {
            // Exact float comparison: any change of version, up or down, makes this false.
            get { return cachedLocalResourceEntryVersion == ResourceEntryHelper.LocalResourceEntryVersion; }
        }

        /// <summary>
        /// @@@.@@@.cachedLocalResourceEntryVersionの運用模倣
        /// </summary>
        private static void UpdateCacheVersion()
        {
            // Private, so the version only advances inside CheckCacheReset, right after a reset.
            cachedLocalResourceEntryVersion = ResourceEntryHelper.LocalResourceEntryVersion;
        }

        /// <summary>
        /// DownloadData.IsLatestResourceの運用模倣[その1]
        /// </summary>
        public static void CheckCacheReset()
        {
            // When the versions match, nothing is cleared and the existing lists are reused as
            // they are.
            if (!CanUseCachedMaster)
            {
                // キャッシュが古いため、まずクリアする
                ResetCache();
                // reset chaceの直後その場でキャッシュを追加するため、バージョン更新したいタイミング
                UpdateCacheVersion();
            }
        }

        /// <summary>
        /// reset cache
        /// </summary>
        private static void ResetCache()
        {
            // UserUnitDataRecord 追加情報が入るためキャッシュリスト対象から省かれる
            battleCommonMstList = new List<BattleCommonMstRecord>();
            // Each list is replaced rather than cleared, so a reference held elsewhere keeps the
            // old records.
            unitMstList = new List<UnitMstRecord>();
            battleMstList = new List<BattleMstRecord>();
            stageMstList = new List<StageMstRecord>();
            unitSkillMstList = new List<UnitSkillMstRecord>();
            battleRewardMstList = new List<BattleRewardMstRecord>();
            battleRewardProbabilityMstList = new List<BattleRewardProbabilityMstRecord>();
            StageTrapPriorityMstList = new List<StageTrapPriorityMstRecord>();
        }

        /// <summary>
        /// UserUnitDataRecord キャッシュ
        /// </summary>
        public static Dictionary<long, UserUnitDataRecord> userUnitDataDic = new Dictionary<long, UserUnitDataRecord>();

        /// <summary>
        /// BattleCommonMstRecord キャッシュ
        /// </summary>
        public static List<BattleCommonMstRecord> battleCommonMstList = new List<BattleCommonMstRecord>();

        /// <summary>
        /// UnitMstRecord キャッシュ
        /// </summary>
        public static List<UnitMstRecord> unitMstList = new List<UnitMstRecord>();

        /// <summary>
        /// BattleMstRecord キャッシュ
        /// </summary>
        public static List<BattleMstRecord> battleMstList = new List<BattleMstRecord>();

        /// <summary>
        /// StageMstRecord キャッシュ
        /// </summary>
        public static List<StageMstRecord> stageMstList = new List<StageMstRecord>();

        /// <summary>
        /// UnitSkillMstRecord キャッシュ
        /// </summary>
        public static List<UnitSkillMstRecord> unitSkillMstList = new List<UnitSkillMstRecord>();

        /// <summary>
        /// BattleRewardMstRecord キャッシュ
        /// </summary>
        public static List<BattleRewardMstRecord> battleRewardMstList = new List<BattleRewardMstRecord>();

        /// <summary>
        /// BattleRewardProbabilityMstRecord キャッシュ
        /// </summary>
        public static List<BattleRewardProbabilityMstRecord> battleRewardProbabilityMstList = new List<BattleRewardProbabilityMstRecord>();
        
        /// <summary>
        /// StageTrapPriorityMstRecord キャッシュ
        /// </summary>
        public static List<StageTrapPriorityMstRecord> StageTrapPriorityMstList = new List<StageTrapPriorityMstRecord>();
    }
}
