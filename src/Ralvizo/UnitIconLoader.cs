/*
 * Loads unit icon sprites into a shared cache and reads them back. Both LoadUnitSpriteFromServer
 * coroutines first empty the cache when IconCacheEntity reports it cannot be used. For an id not
 * yet cached, they load one texture through a TextureLoader, wrap it in a Sprite and store it
 * under the unit master id. One overload gets the image name from the master data and the other
 * takes it as an argument. GetUnitSprite only reads the cache, so a load coroutine has to finish
 * before a sprite can be returned.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Ralvizo
{
    public class UnitIconLoader : RalvizoSingletonMonoBehaviour<UnitIconLoader>
    {
        UnitMstAccess unitMstAccess = new UnitMstAccess();

        public Sprite GetUnitSprite(int unitMstId)
        {
            // Returns null both for ids never loaded and for ids whose load found no image, since
            // failed loads are cached as null.
            if (IconCacheEntity.UnitSpriteDic.ContainsKey(unitMstId))
            {
                return IconCacheEntity.UnitSpriteDic[unitMstId];
            }
            else
            { 
                return null;
            }
        }


        public IEnumerator LoadUnitSpriteFromServer(int unitMstId)
        {
            // The reset happens before the lookup, so the containment check below sees the emptied
            // cache.
            if (!IconCacheEntity.CanUseCachedMaster)
            {
                IconCacheEntity.ResetCache();
            }

            // An id that is already present, including one cached as null, is not loaded again.
            if (!IconCacheEntity.UnitSpriteDic.ContainsKey(unitMstId))
            {
                UnitMstRecord unitMst = unitMstAccess.GetDataByUnitMstId(unitMstId);
                Sprite unitSprite = null;
                // An unknown master id skips loading and caches null for that id.
                if (unitMst != null)
                {
                    List<string> imageFilePaths = new List<string>();
                    imageFilePaths.Add(RalvizoSingletonMonoBehaviour<ViewElementEintity>.Instance.strUnitIconImagePath + unitMst.image + ".png");
                    IDictionary<string, Texture2D> iconTexture;
                    using (Lorroren.ResourceManager.TextureLoader loader = new Lorroren.ResourceManager.TextureLoader(imageFilePaths))
                    {
                        // Waits for the loader to finish. The using block disposes the loader
                        // after its textures have been detached.
                        yield return StartCoroutine(loader);
                        iconTexture = loader.DetachContents();
                    }
                    // The key is rebuilt with the same expression as the request path, so it
                    // matches only if the loader returns the texture under that exact path.
                    if (iconTexture.ContainsKey((RalvizoSingletonMonoBehaviour<ViewElementEintity>.Instance.strUnitIconImagePath + unitMst.image + ".png")))
                    {
                        Texture2D texture = iconTexture[(RalvizoSingletonMonoBehaviour<ViewElementEintity>.Instance.strUnitIconImagePath + unitMst.image + ".png")];
                        // The sprite covers the whole texture, and a pivot of Vector2.zero puts
                        // the pivot at the bottom-left corner.
                        unitSprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), Vector2.zero);
                    }
                    else
                    {
                        unitSprite = null;
                    }
                }

                // Checked again because another coroutine may have cached this id during the
                // yield; this way Add is reached only for a key that is still absent.
                if (!IconCacheEntity.UnitSpriteDic.ContainsKey(unitMstId))
                {
                    IconCacheEntity.UnitSpriteDic.Add(unitMstId, unitSprite);
                }
            }
        }


        /// <summary>
        /// Same flow without the master lookup; a null image caches null for the id.
        /// </summary>
        public IEnumerator LoadUnitSpriteFromServer(int unitMstId, string image)
        {
            if (!IconCacheEntity.CanUseCachedMaster)
            {
                IconCacheEntity.ResetCache();
            }

            if (!IconCacheEntity.UnitSpriteDic.ContainsKey(unitMstId))
            {
                Sprite unitSprite = null;
                if (image != null)
                {
                    List<string> imageFilePaths = new List<string>();
                    imageFilePaths.Add(RalvizoSingletonMonoBehaviour<ViewElementEintity>.Instance.strUnitIconImagePath + image + ".png");
                    IDictionary<string, Texture2D> iconTexture;
                    using (Lorroren.ResourceManager.TextureLoader loader = new Lorroren.ResourceManager.TextureLoader(imageFilePaths))
                    {
                        yield return StartCoroutine(loader);
                        iconTexture = loader.DetachContents();
                    }
                    if (iconTexture.ContainsKey((RalvizoSingletonMonoBehaviour<ViewElementEintity>.Instance.strUnitIconImagePath + image + ".png")))
                    {
                        Texture2D texture = iconTexture[(RalvizoSingletonMonoBehaviour<ViewElementEintity>.Instance.strUnitIconImagePath + image + ".png")];
                        unitSprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), Vector2.zero);
                    }
                    else
                    {
                        unitSprite = null;
                    }
                }

                // Same second check as the other overload, for ids added during the yield.
                if (!IconCacheEntity.UnitSpriteDic.ContainsKey(unitMstId))
                {
                    IconCacheEntity.UnitSpriteDic.Add(unitMstId, unitSprite);
                }
            }
        }
    }
}
