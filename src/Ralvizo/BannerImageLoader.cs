/*
 * Loads banner sprites keyed by banner master id and keeps them in the shared
 * IconCacheEntity.BannerSpriteDic. LoadBannerSpriteFromServer is a coroutine that first clears the
 * cache when it can no longer be used. It then downloads the image through TextureLoader only when
 * the id is not cached yet, turns it into a sprite and stores it. GetBannerSprite reads that cache
 * synchronously, so it returns the sprite only after the coroutine has finished.
 */
using Lorroren.ResourceManager;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Ralvizo
{
/// <summary>
/// バナー画像ローダー
/// </summary>
public class BannerImageLoader : RalvizoSingletonMonoBehaviour<BannerImageLoader>
{
    public BannerImageLoader()
    {

    }

    /// <summary>
    /// キャッシュ済みのバナー画像から指定したIDのスプライトを取得する。
    /// 存在しない場合はnullを返す
    /// </summary>
    public Sprite GetBannerSprite(int bannerMstId)
    {
        // The result is null both for an id never loaded and for one whose download produced no
        // texture, because a null sprite is cached in that case too.
        if (IconCacheEntity.BannerSpriteDic.ContainsKey(bannerMstId))
        {
            return IconCacheEntity.BannerSpriteDic[bannerMstId];
        }
        else
        {
            return null;
        }
    }    

    /// <summary>
    /// サーバからバナーの画像を取得して、スプライトを取得する
    /// </summary>
    public IEnumerator LoadBannerSpriteFromServer(int bannerMstId, string bannerImage)
    {
        //キャッシュしたデータの利用可否をチェックする
        if (IconCacheEntity.CanUseCachedMaster == false)
        {
            IconCacheEntity.ResetCache();
        }

        //キャッシュに保存されていない場合のみ画像を取得する
        if (IconCacheEntity.BannerSpriteDic.ContainsKey(bannerMstId) == false)
        {
            //TextureLoader向けにリソースのURIを作成
            List<string> imageFilePaths = new List<string>();
            imageFilePaths.Add(ViewElementEintity.Instance.strBannerImagePath + bannerImage);

            //TextureLoaderで画像を取得
            IDictionary<string, Texture2D> iconTexture;
            using (var loader = new TextureLoader(imageFilePaths))
            {
                yield return StartCoroutine(loader);
                iconTexture = loader.DetachContents();
            }

            //取得した画像がある場合はスプライトを作成する
            Sprite sprite;
            if (iconTexture.ContainsKey(ViewElementEintity.Instance.strBannerImagePath + bannerImage))
            {
                // スプライト化
                Texture2D texture = iconTexture[ViewElementEintity.Instance.strBannerImagePath + bannerImage];
                sprite = Sprite.Create(texture, new Rect(0f, 0f, texture.width, texture.height), Vector2.zero);
            }
            else
            {
                sprite = null;
            }

            //キャッシュに保存する
            if (IconCacheEntity.BannerSpriteDic.ContainsKey(bannerMstId) == false)
            {
                // The key is checked again because the coroutine yielded during the download, and
                // another load of the same id may have added it meanwhile. Dictionary.Add throws
                // on a duplicate key.
                IconCacheEntity.BannerSpriteDic.Add(bannerMstId, sprite);
            }
        }
    }
}
}
