/*
 * Work happens in a fixed order: the icon texture is loaded and turned into a sprite, then the 3D
 * model asset is loaded, and the callback runs only after both steps have finished, on a later
 * frame than the call. The display and layout arguments are not read here; they are passed through
 * unchanged to the callback. The component is parented under LorrorenRootObject and its coroutines
 * run on it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Lorroren.Common;
using Lorroren.ResourceManager;
using UnityEngine;

namespace Ralvizo
{
    /// <summary>
    /// Persistent singleton that fetches what the unit detail popup shows (the unit icon and the
    /// unit's 3D model) into the model, then hands it back with the display and layout the caller
    /// asked for.
    /// </summary>
    public class UnitDetailGetResource : SingletonGameObjectComponent<UnitDetailGetResource>, ISingletonGameObjectComponent
    {
        public void StartLoadResource(UnitIconButtonModel model, UnitDetailDesplay desplay, UnitDetailLayoutType layoutType,
            Action<UnitIconButtonModel, UnitDetailDesplay, UnitDetailLayoutType> onSuccess)
        {
            // Returns at once; if this component is disabled or destroyed before the loads finish,
            // the coroutine stops and onSuccess never runs.
            StartCoroutine(loadResource(model, desplay, layoutType, onSuccess));
        }

        private IEnumerator loadResource(UnitIconButtonModel model, UnitDetailDesplay desplay, UnitDetailLayoutType layoutType,
            Action<UnitIconButtonModel, UnitDetailDesplay, UnitDetailLayoutType> onSuccess)
        {
            // アイコン
            var imageFilePaths = new List<string>();
            // Only the first collected path is used as the icon, so at least one path must be
            // added here or the index 0 reads below throw.
            model.LoadImagePathTo(imageFilePaths);
            IDictionary<string, Texture2D> textures;
            using (var loader = new TextureLoader(imageFilePaths))
            {
                yield return StartCoroutine(loader);
                // The textures are taken out of the loader inside the using block, before the
                // loader is disposed.
                textures = loader.DetachContents();
            }
            // When the first path has no texture, unitIconSprite keeps its previous value and
            // loading still goes on to the model.
            if (textures.ContainsKey(imageFilePaths[0]))
            {
                var texture = textures[imageFilePaths[0]];
                // The sprite covers the whole texture, with its pivot at the bottom-left corner.
                model.unitIconSprite = Sprite.Create(texture, new Rect(0f, 0f, texture.width, texture.height), Vector2.zero);
            }

            // 3Dモデル
            var unitUniqueId = model.UnitMst.unitUniqueId;
            // The id fills the bundle path format, and the asset name is the id plus "_model"; for
            // example, an id of 1001 asks for "1001_model".
            var operation = AssetBundleManager.LoadAssetAsync(
                string.Format(CommonConst.ASSETBUNDLE_UNITDESIGN_MODEL_PATH, unitUniqueId), unitUniqueId + "_model", typeof(GameObject));
            yield return StartCoroutine(operation);
            // The as cast stores null when the asset is missing or is not a GameObject, and the
            // callback still runs.
            model.unit3DModel = operation.Asset as GameObject;

            // A null callback is allowed; the model is still filled in.
            if (onSuccess != null)
            {
                onSuccess(model, desplay, layoutType);
            }
        }

        public GameObject GetSingletonParent()
        {
            return LorrorenRootObject.Instance().gameObject;
        }

        public bool IsPersistentSingleton
        {
            get
            {
                return true;
            }
        }
    }
}
