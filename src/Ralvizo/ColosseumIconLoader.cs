/*
 * Loads colosseum class icons by id into the shared IconCacheEntity.ColosseumSpriteDic and reads
 * them back from it. LoadColosseumClassSpriteFromServer is a coroutine that fetches the PNG for an
 * id not yet cached and stores a sprite for it. GetColosseumClassSprite then returns that sprite,
 * or null when the id was never loaded.
 */
using System.Collections;
using System.Collections.Generic;
using Lorroren;
using Lorroren.ResourceManager;
using UnityEngine;

namespace Ralvizo
{
    /// <summary>
    /// コロシアム関連クラスのアイコンをサーバーから取得
    /// </summary>
    public class ColosseumIconLoader : RalvizoSingletonMonoBehaviour<ColosseumIconLoader>
    {
        /// <summary>
        /// キャッシュされたスプライトの取得
        /// </summary>
        public Sprite GetColosseumClassSprite(int colosseumClassId)
        {
            if (IconCacheEntity.ColosseumSpriteDic.ContainsKey(colosseumClassId) == true)
            {
                return IconCacheEntity.ColosseumSpriteDic[colosseumClassId];
            }
            return null;
        }

        /// <summary>
        /// サーバーからロードしたスプライトの取得
        /// </summary>
        public IEnumerator LoadColosseumClassSpriteFromServer(int colosseumClassId)
        {
            if (IconCacheEntity.CanUseCachedMaster == false)
            {
                IconCacheEntity.ResetCache();
            }

            if (IconCacheEntity.ColosseumSpriteDic.ContainsKey(colosseumClassId) == false)
            {
                // キャッシュからテクスチャを取得
                List<string> imageFilePaths = new List<string>();
                // The path is the configured icon path followed by the id and ".png"; the same
                // string is rebuilt below as the key into the loaded textures.
                imageFilePaths.Add(RalvizoSingletonMonoBehaviour<ViewElementEintity>.Instance.strColosseumClassIconPath + colosseumClassId + ".png");

                IDictionary<string, Texture2D> iconTexture = null;
                using (TextureLoader loader = new TextureLoader(imageFilePaths))
                {
                    yield return StartCoroutine(loader);
                    iconTexture = loader.DetachContents();
                }

                Sprite sprite = null;
                if (iconTexture.ContainsKey(RalvizoSingletonMonoBehaviour<ViewElementEintity>.Instance.strColosseumClassIconPath + colosseumClassId + ".png") == true)
                {
                    Texture2D texture = iconTexture[RalvizoSingletonMonoBehaviour<ViewElementEintity>.Instance.strColosseumClassIconPath + colosseumClassId + ".png"];
                    // A zero pivot places the sprite's pivot at its bottom-left corner.
                    sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), Vector2.zero);
                }
                else
                {
                    // Null is still cached below, so later calls for this id skip the download and
                    // GetColosseumClassSprite returns null.
                    sprite = null;
                }

                // キャッシュにテクスチャを追加
                if (IconCacheEntity.ColosseumSpriteDic.ContainsKey(colosseumClassId) == false)
                {
                    // Checked again because another coroutine can add the same id while this one
                    // waits on the loader, and Dictionary.Add throws on a duplicate key.
                    IconCacheEntity.ColosseumSpriteDic.Add(colosseumClassId, sprite);
                }
            }
            yield break;
        }
    }
}
