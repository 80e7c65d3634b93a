using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Ralvizo
{
    /// <summary>
    /// Unit icons by image name, downloaded once from the unit icon folder and then served from
    /// memory.
    /// </summary>
    public class ImageCache : RalvizoSingletonMonoBehaviour<ImageCache>
    {
        private readonly Dictionary<string, Sprite> characterIconDic = new Dictionary<string, Sprite>();

        /// <summary>
        /// Hands (image, sprite) to the callback; the sprite is null when the file could not be
        /// loaded.
        /// </summary>
        public IEnumerator GetResourcesCharacterIcon(string image, Action<string, Sprite> callback)
        {
            if (!characterIconDic.ContainsKey(image))
            {
                yield return StartCoroutine(BattleEntryLogic.LoadSpriteFromExternal(this, image,
                    ViewElementEintity.Instance.strUnitIconImagePath, image + BattleCommonConst.IMAGE_EXTENSION,
                    (key, sprite) => characterIconDic[key] = sprite));
            }
            Sprite icon;
            characterIconDic.TryGetValue(image, out icon);
            callback(image, icon);
        }
    }
}
