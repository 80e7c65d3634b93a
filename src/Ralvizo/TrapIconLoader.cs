/*
 * Caches trap icon sprites in the shared IconCacheEntity.TrapSpriteDic and returns them by trap
 * id. On Start it launches one load coroutine for each BattleTrapType value except None, so ids 1
 * through 6 are requested side by side. Each load clears the cache when the cached master cannot
 * be used. If the id is still missing, it fetches one PNG from strTrapIconImagePath plus the id
 * and stores a sprite of the whole texture with its pivot at the bottom-left.
 */
using Lorroren.ResourceManager;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Ralvizo
{
    public class TrapIconLoader : RalvizoSingletonMonoBehaviour<TrapIconLoader>
    {
        /// <summary> 罠の画像ファイル名 </summary>
        public enum BattleTrapType
        {
            None = 0,
            Dark = 1,
            Burn = 2,
            Ice = 3,
            Slow = 4,
            Bomb = 5,
            Tornado = 6,
        }

        void Start()
        {
            foreach (BattleTrapType type in System.Enum.GetValues(typeof(BattleTrapType)))
            {
                if (type != BattleTrapType.None)
                {
                    StartCoroutine(LoadTrapSpriteFromServer((int)type));
                }
            }
        }


		/// <summary>
		/// アイコンをキャッシュから取得する
		/// </summary>
		/// <param name="trapId"></param>
		/// <returns></returns>
        public Sprite GetTrapSprite(int trapId)
        {
            if (IconCacheEntity.TrapSpriteDic.ContainsKey(trapId))
            {
                return IconCacheEntity.TrapSpriteDic[trapId];
            }
            return null;
        }

        public IEnumerator LoadTrapSpriteFromServer(int trapId)
        {
            if (!IconCacheEntity.CanUseCachedMaster)
            {
                /// 端末に保存しているアイコンキャッシュをリセット。
                IconCacheEntity.ResetCache();
            }
            if (!IconCacheEntity.TrapSpriteDic.ContainsKey(trapId))
            {
                List<string> imageFilePaths = new List<string>();
                imageFilePaths.Add(RalvizoSingletonMonoBehaviour<ViewElementEintity>.Instance.strTrapIconImagePath + trapId + ".png");

                IDictionary<string, Texture2D> iconTexture;
                using (TextureLoader loader = new TextureLoader(imageFilePaths))
                {
                    yield return StartCoroutine(loader);
                    iconTexture = loader.DetachContents();
                }

                Sprite sprite;
                if (iconTexture.ContainsKey(RalvizoSingletonMonoBehaviour<ViewElementEintity>.Instance.strTrapIconImagePath + trapId + ".png"))
                {
                    Texture2D texture = iconTexture[RalvizoSingletonMonoBehaviour<ViewElementEintity>.Instance.strTrapIconImagePath + trapId + ".png"];
                    sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), Vector2.zero);
                }
                else
                {
                    sprite = null;
                }

                // Rechecked after the yield because the id may have been added meanwhile, and Add
                // would throw on a duplicate. A failed load stays cached as null and is not
                // retried.
                if (!IconCacheEntity.TrapSpriteDic.ContainsKey(trapId))
                {
                    IconCacheEntity.TrapSpriteDic.Add(trapId, sprite);
                }
            }
            yield break;
        }
    }
}
