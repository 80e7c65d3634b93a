/*
 * Holds process-wide sprite dictionaries keyed by id, plus one common-resource cache keyed by
 * string. The caches are tagged with the local resource entry version they were filled under.
 * CanUseCachedMaster compares that tag with ResourceEntryHelper.LocalResourceEntryVersion.
 * ResetCache swaps in empty dictionaries and then records the current version, so the caches count
 * as reusable until that version changes again.
 */
namespace Ralvizo
{
    using System.Collections.Generic;
    using UnityEngine;

    /// <summary>
    /// 頻繁に参照する共通リソースのキャッシュリスト
    /// </summary>
    public static class IconCacheEntity
    {
        /// <summary>
        /// CommonResourceEntry キャッシュ
        /// </summary>
        public static Dictionary<int, Sprite> CommonResourceSpriteDicInt = new Dictionary<int, Sprite>();
        /// <summary>
        /// The string-keyed counterpart of the int-keyed common resource cache.
        /// </summary>
        public static Dictionary<string, Sprite> CommonResourceSpriteDicString = new Dictionary<string, Sprite>();
        /// <summary>
        /// ItemEntry キャッシュ
        /// </summary>
        public static Dictionary<int, Sprite> ItemSpriteDic = new Dictionary<int, Sprite>();
        /// <summary>
        /// TrapEntry キャッシュ
        /// </summary>
        public static Dictionary<int, Sprite> TrapSpriteDic = new Dictionary<int, Sprite>();
        /// <summary>
        ///  ColosseumEntry キャッシュ
        /// </summary>
        public static Dictionary<int, Sprite> ColosseumSpriteDic = new Dictionary<int, Sprite>();
        /// <summary>
        /// レアリティ優先可能な UnitEntry キャッシュ
        /// </summary>
        public static Dictionary<int, Sprite> UnitSpriteDic = new Dictionary<int, Sprite>();
        /// <summary>
        /// StageEntry キャッシュ
        /// </summary>
        public static Dictionary<int, Sprite> StageSpriteDic = new Dictionary<int, Sprite>();
        /// <summary>
        /// バナーが画像のキャッシュ
        /// </summary>
        public static Dictionary<int, Sprite> BannerSpriteDic = new Dictionary<int, Sprite>();

        /// <summary>
        /// prev cachedLocalResourceEntryVersion
        /// </summary>
        static float cachedLocalResourceEntryVersion = 0;
        /// <summary>
        /// cache reuse status
        /// </summary>
        public static bool CanUseCachedMaster { get { return cachedLocalResourceEntryVersion == ResourceEntryHelper.LocalResourceEntryVersion; } }

        /// <summary>
        /// cache version update
        /// </summary>
        public static void UpdateCacheVersion()
        {
            // Records the version the caches now belong to; CanUseCachedMaster stays true until
            // LocalResourceEntryVersion differs by exact float comparison.
            cachedLocalResourceEntryVersion = ResourceEntryHelper.LocalResourceEntryVersion;
        }

        /// <summary>
        /// reset cache
        /// </summary>
        public static void ResetCache()
        {
            // The dictionaries are replaced rather than cleared, so code still holding an old
            // reference keeps the old contents and will not see later additions.
            CommonResourceSpriteDicInt = new Dictionary<int, Sprite>();
            CommonResourceSpriteDicString = new Dictionary<string, Sprite>();
            ItemSpriteDic = new Dictionary<int, Sprite>();
            TrapSpriteDic = new Dictionary<int, Sprite>();
            ColosseumSpriteDic = new Dictionary<int, Sprite>();
            UnitSpriteDic = new Dictionary<int, Sprite>();
            StageSpriteDic = new Dictionary<int, Sprite>();
            BannerSpriteDic = new Dictionary<int, Sprite>();
            // The version is updated last, only after every dictionary has been replaced.
            UpdateCacheVersion();
        }
    }
}
