/*
 * Scene singleton holding inspector-set asset paths, sprite lists and status gauge maxima for UI
 * elements. SpriteCache loads textures by path on first request and keeps the loaders for reuse.
 * Units are registered through SetUnitInfo, keyed by asset file, and GetStrExistUnitIconImagePath
 * gathers their icon paths into one distinct list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Lorroren.ResourceManager;
using UnityEngine;

namespace Ralvizo
{
    /// <summary>
    /// 画面要素の共通設定 (画像のパス、属性・レア度などのスプライト、ステータス上限)。
    /// 値はシーン上のインスペクターで設定する
    /// </summary>
    public class ViewElementEintity : RalvizoSingletonMonoBehaviour<ViewElementEintity>
    {
        /// <summary>
        /// Serializable so the inspector can edit each entry of spriteListSkillIcon as its own
        /// nested sprite list.
        /// </summary>
        [Serializable]
        public class SkillIcon
        {
            /// <summary>属性ごとのスキルアイコン</summary>
            public List<Sprite> spriteSkillElement = new List<Sprite>();
        }

        /// <summary>
        /// 読み込み済みテクスチャローダーのキャッシュ (無いキーはその場で読み込んでキャッシュする)
        /// </summary>
        public class SpriteCache
        {
            private Dictionary<string, TextureLoader> cache = new Dictionary<string, TextureLoader>();

            /// <summary>
            /// Returns the dictionary's live value view, not a copy, so adding to the cache while
            /// iterating this throws.
            /// </summary>
            public IEnumerable<TextureLoader> CacheReaderList
            {
                get { return cache.Values; }
            }

            public bool TryGetAsset(string key, out TextureLoader loader)
            {
                // On a miss, a new loader tries LoadSync for a Texture2D. Only a non-null result
                // is cached, so a failed load adds nothing and is retried on the next call.
                if (!cache.TryGetValue(key, out loader) && (loader = new TextureLoader()).LoadSync<Texture2D>(key) != null)
                {
                    cache.Add(key, loader);
                }
                // The second lookup decides the result. It gives true with the cached loader on a
                // hit or a successful load, and false with a null loader on failure.
                return cache.TryGetValue(key, out loader);
            }
        }

        /// <summary>
        /// SetUnitInfo で登録したユニットのアイコン情報
        /// </summary>
        public class UnitInfo
        {
            /// <summary>
            /// Identity of a registration: SetUnitInfo replaces any entry with the same assetFile.
            /// </summary>
            public string assetFile;
            public int id;
            public int element;
            public int rarity;
            public int maxRarity;
            /// <summary>
            /// May be null; GetStrExistUnitIconImagePath skips such entries.
            /// </summary>
            public List<string> iconPaths;
        }

        // 画像パス
        public string strUnitIconImagePath;
        public string strUnitIconImageDebugPath;
        public string strUnitStandImagePath;
        public string strUnitCutInImagePath;
        public string strUnitAnimatorPath;
        public string strItemIconImagePath;
        public string strItemBigIconImagePath;
        public string strBannerImagePath;
        public string strStageImagePath;
        public string strTrapIconImagePath;
        public string strColosseumClassIconPath;
        public string strSystemEffectPath;

        // スプライト
        public List<Sprite> spriteListElementIcon = new List<Sprite>();
        public List<Sprite> spriteListElementFrame = new List<Sprite>();
        public List<Sprite> spriteListGuageColor = new List<Sprite>();
        public List<Sprite> spriteListRareStar = new List<Sprite>();
        public List<SkillIcon> spriteListSkillIcon = new List<SkillIcon>();

        // ステータスゲージの上限
        public int iUnitStatusMaxAtk;
        public int iUnitStatusMaxDef;
        public int iUnitStatusMaxPow;
        public int iUnitStatusMaxAtkTas;
        public int iUnitStatusMaxDefTas;
        public int iUnitStatusMaxPowTas;
        public int iUnitDeckMaxMainAtk;
        public int iUnitDeckMaxMainDef;
        public int iUnitDeckMaxMainPow;
        public int iUnitDeckMaxSubAtk;
        public int iUnitDeckMaxSubDef;
        public int iUnitDeckMaxSubPow;

        /// <summary>長押しと判定する秒数</summary>
        public float fLongTapTime = 0.5f;

        public SpriteCache spriteCache = new SpriteCache();

        /// <summary>
        /// Holds at most one entry per assetFile, in registration order, as kept by SetUnitInfo.
        /// </summary>
        private List<UnitInfo> unitInfoList = new List<UnitInfo>();

        public void SetUnitInfo(string assetFile, int id, int element, int rarity, int maxRarity, List<string> iconPaths)
        {
            // Removing first keeps assetFile unique and moves a re-registered unit to the end. For
            // example, registering A, then B, then A again leaves the list as B, A.
            unitInfoList.RemoveAll(u => u.assetFile == assetFile);
            // The caller's iconPaths list is stored by reference, so later changes to it show up
            // in the collected paths.
            unitInfoList.Add(new UnitInfo { assetFile = assetFile, id = id, element = element, rarity = rarity, maxRarity = maxRarity, iconPaths = iconPaths });
        }

        /// <summary>
        /// 登録したユニットのアイコン画像パス (重複なし)
        /// </summary>
        public List<string> GetStrExistUnitIconImagePath()
        {
            // Null path lists are skipped and the rest are flattened in registration order, with
            // the first occurrence of each path kept. For example, [a, b] and [b, c] give [a, b,
            // c].
            return unitInfoList.Where(u => u.iconPaths != null).SelectMany(u => u.iconPaths).Distinct().ToList();
        }
    }
}
