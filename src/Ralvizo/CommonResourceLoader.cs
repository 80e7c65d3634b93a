/*
 * Supplies sprites for shared resources from IconCacheEntity's caches and fills those caches by
 * downloading textures. Lookups by name or by id only read the cache and return null on a miss.
 * The LoadCommonResourceFromServer coroutines download the texture with TextureLoader, turn it
 * into a sprite and store it under the matching key. A caller therefore runs the coroutine and
 * then looks the sprite up again. Ids map to file names through the common resource master.
 */
namespace Ralvizo
{
    using Lorroren.Common;
    using Lorroren.ResourceManager;
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;

    /// <summary>
    /// 宝石などの共通で使うリソースを取得するクラス
    /// </summary>
    public class CommonResourceLoader : RalvizoSingletonMonoBehaviour<CommonResourceLoader>
    {
        /// <summary>
        /// Master access used only to turn the four known resource ids into file names.
        /// </summary>
        private CommonResourceMstAccess commonResourceMstAccess = new CommonResourceMstAccess();

        /// <summary>
        /// Names that GetCommonSprite(string) found uncached, each kept once.
        /// </summary>
        private List<string> resourceFileNames = new List<string>();

        /// <summary>
        /// リソース名を取得する
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public string GetResourceFileName(int type)
        {
            // Each branch looks up the id it just matched; an id outside the four constants
            // returns null.
            if (type == CommonConst.COMMON_RESOURCE_MST_ID_DIA)
            {
                return this.commonResourceMstAccess.GetDataByResourceMstId(CommonConst.COMMON_RESOURCE_MST_ID_DIA).resourceFileName;
            }
            else if (type == CommonConst.COMMON_RESOURCE_MST_ID_GOLD)
            {
                return this.commonResourceMstAccess.GetDataByResourceMstId(CommonConst.COMMON_RESOURCE_MST_ID_GOLD).resourceFileName;
            }
            else if (type == CommonConst.COMMON_RESOURCE_MST_ID_HEART)
            {
                return this.commonResourceMstAccess.GetDataByResourceMstId(CommonConst.COMMON_RESOURCE_MST_ID_HEART).resourceFileName;
            }
            else if (type == CommonConst.COMMON_RESOURCE_MST_ID_MEDAL)
            {
                return this.commonResourceMstAccess.GetDataByResourceMstId(CommonConst.COMMON_RESOURCE_MST_ID_MEDAL).resourceFileName;
            }

            return null;
        }


        /// <summary>
        /// 共通で使うリソースを取ってくる
        /// </summary>
        /// <param name="resourceFileName"></param>
        /// <returns></returns>
        public Sprite GetCommonSprite(string resourceFileName)
        {
            // A hit returns the stored sprite; a miss only records the name and returns null
            // without starting a download.
            if (IconCacheEntity.CommonResourceSpriteDicString.ContainsKey(resourceFileName))
            {
                return IconCacheEntity.CommonResourceSpriteDicString[resourceFileName];
            }

            if (resourceFileNames.Contains(resourceFileName) == false)
            {
                this.resourceFileNames.Add(resourceFileName);
            }

            return null;
        }

        /// <summary>
        /// 共通で使うリソースを取ってくる
        /// </summary>
        /// <param name="resourceFileId"></param>
        /// <returns></returns>
        public Sprite GetCommonSprite(int resourceFileId)
        {
            // Reads the id-keyed cache only; nothing is recorded on a miss.
            if (IconCacheEntity.CommonResourceSpriteDicInt.ContainsKey(resourceFileId))
            {
                return IconCacheEntity.CommonResourceSpriteDicInt[resourceFileId];
            }

            return null;
        }


        /// <summary>
        /// サーバーからリソースを取得する
        /// </summary>
        /// <param name="resourceFileName"></param>
        /// <returns></returns>
        public IEnumerator LoadCommonResourceFromServer(string resourceFileName)
        {
            // When the cached master cannot be used, the cache is cleared first, so the check
            // below starts from empty.
            if (IconCacheEntity.CanUseCachedMaster == false)
            {
                IconCacheEntity.ResetCache();
            }

            // A name already cached ends the coroutine without downloading.
            if (IconCacheEntity.CommonResourceSpriteDicString.ContainsKey(resourceFileName))
            {
                yield break;
            }

            List<string> resourceFileNameList = new List<string>();
            resourceFileNameList.Add(resourceFileName);

            IDictionary<string, Texture2D> resourceTexture;
            // Yielding on StartCoroutine waits until the loader finishes; the textures are
            // detached inside the using block, before the loader is disposed.
            using (TextureLoader loader = new TextureLoader(resourceFileNameList))
            {
                yield return StartCoroutine(loader);
                resourceTexture = loader.DetachContents();
            }

            foreach (var resource in resourceTexture)
            {
                // Each sprite covers the whole texture, with its pivot at the bottom-left corner
                // because Vector2.zero is a normalized pivot.
                Sprite sprite = Sprite.Create(
                            resource.Value,
                            new Rect(
                                0f,
                                0f,
                                resource.Value.width,
                                resource.Value.height
                                ),
                            Vector2.zero
                        );

                // Keyed by the name the loader reports; an existing entry is kept and the new
                // sprite is not stored.
                if (IconCacheEntity.CommonResourceSpriteDicString.ContainsKey(resource.Key) == false)
                {

                    IconCacheEntity.CommonResourceSpriteDicString.Add(resource.Key, sprite);

                }
            }

            yield break;
        }

        /// <summary>
        /// サーバーからリソースを取得する
        /// </summary>
        /// <param name="resourceFileId"></param>
        /// <returns></returns>
        public IEnumerator LoadCommonResourceFromServer(int resourceFileId)
        {
            if (IconCacheEntity.CanUseCachedMaster == false)
            {
                IconCacheEntity.ResetCache();
            }

            if (IconCacheEntity.CommonResourceSpriteDicInt.ContainsKey(resourceFileId))
            {
                yield break;
            }

            List<string> resourceFileNameList = new List<string>();
            // The id is turned into a file name first, so only the four ids GetResourceFileName
            // knows resolve to a name.
            resourceFileNameList.Add(GetResourceFileName(resourceFileId));

            IDictionary<string, Texture2D> resourceTexture;
            using (TextureLoader loader = new TextureLoader(resourceFileNameList))
            {
                yield return StartCoroutine(loader);
                resourceTexture = loader.DetachContents();
            }


            foreach (var resource in resourceTexture)
            {
                Sprite sprite = Sprite.Create(
                            resource.Value,
                            new Rect(
                                0f,
                                0f,
                                resource.Value.width,
                                resource.Value.height
                                ),
                            Vector2.zero
                        );


                // Stored under the requested id rather than the file name, so only the first
                // texture returned is kept for it.
                if (IconCacheEntity.CommonResourceSpriteDicInt.ContainsKey(resourceFileId) == false)
                {

                    IconCacheEntity.CommonResourceSpriteDicInt.Add(resourceFileId, sprite);

                }

            }

            yield break;
        }


    }
}
