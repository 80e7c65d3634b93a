/*
 * Caches stage map sprites in the shared IconCacheEntity.StageSpriteDic.
 * LoadStageSpriteFromServer, run as a coroutine, first clears the cache when the cached master
 * cannot be used. For an id not yet cached, it loads one PNG whose path is strStageImagePath plus
 * the id, and makes a sprite from the whole texture with its pivot at the bottom-left.
 * GetStageSprite returns the cached sprite, or null.
 */
using Lorroren.ResourceManager;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Ralvizo
{
    public class StageImageLoader : RalvizoSingletonMonoBehaviour<StageImageLoader>
    {
		/// <summary>
		/// マップ画像取得
		/// </summary>
		/// <param name="stageId"></param>
		/// <returns></returns>
        public Sprite GetStageSprite(int stageId)
        {
            if (IconCacheEntity.StageSpriteDic.ContainsKey(stageId))
            {
                return IconCacheEntity.StageSpriteDic[stageId];
            }
            return null;
        }

		/// <summary>
		/// マップ画像取得
		/// </summary>
		/// <param name="stageId"></param>
		/// <returns></returns>
		public IEnumerator LoadStageSpriteFromServer(int stageId)
		{
			if (!IconCacheEntity.CanUseCachedMaster)
			{
				/// 端末に保存しているアイコンキャッシュをリセット。
				IconCacheEntity.ResetCache();
			}
			if (!IconCacheEntity.StageSpriteDic.ContainsKey(stageId))
			{
				List<string> imageFilePaths = new List<string>();
				imageFilePaths.Add(RalvizoSingletonMonoBehaviour<ViewElementEintity>.Instance.strStageImagePath + stageId + ".png");

				IDictionary<string, Texture2D> iconTexture;
				using (TextureLoader loader = new TextureLoader(imageFilePaths)) {
					yield return StartCoroutine(loader);
					iconTexture = loader.DetachContents();
				}
				
				Sprite sprite;
				if (iconTexture.ContainsKey(RalvizoSingletonMonoBehaviour<ViewElementEintity>.Instance.strStageImagePath + stageId + ".png"))
				{
					Texture2D texture = iconTexture[RalvizoSingletonMonoBehaviour<ViewElementEintity>.Instance.strStageImagePath + stageId + ".png"];
					sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), Vector2.zero);
				}
				else
				{
					sprite = null;
				}

				// Checked again because the id may have been added while this coroutine waited on
				// the load, and Add throws on a duplicate key. A missing texture is cached as
				// null, so that id is not requested again.
				if (!IconCacheEntity.StageSpriteDic.ContainsKey(stageId))
				{
					IconCacheEntity.StageSpriteDic.Add(stageId, sprite);
				}
			}
			yield break;
		}
    }
}
