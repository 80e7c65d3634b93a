/*
 * Singleton that owns the loading effects and shows or hides one by its LoadEffectType. On Awake
 * it instantiates the loading container prefab under itself and registers each LoadingEffectBase
 * found in it, inactive ones included, under the effect's own effectType, so the last of any
 * duplicates wins. Show, Hide and GetEffect look the effect up in that table and forward the call,
 * while OnShowTransition and OnHideTransition record whether each effect is active.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using Lorroren.Common;
using UnityEngine.Events;
using System;

namespace Ralvizo
{
    ///  ローディングの出しかた
    /// 
    ///  
    ///  LoadingWindow.Instance.Show(LoadEffectType, Type{loadingWindowの子}}
    /// 
    ///  後は色々コールバックで返ってきます。
    ///  プログレス表示のやつはコールバックの型違うのでそこは注意
    /// 
    public class LoadingWindow : SingletonGameObjectComponent<LoadingWindow>, ILoadingEffect, ISingletonGameObjectComponent
    {
        public class LoadEffect
        {
            /// <summary>
            /// Set only by OnShowTransition and OnHideTransition, not by Show or Hide themselves.
            /// </summary>
            public bool isActive = false;
            /// <summary>
            /// GameObject簡易参照用プロパティ
            /// </summary>
            public GameObject loadEffectObj;

            /// <summary>
            /// LoadingEffect参照用クラス
            /// </summary>
            public LoadingEffectBase effect;


            /// <summary>
            /// Keeps the effect's GameObject next to the component for quick access.
            /// </summary>
            public LoadEffect(LoadingEffectBase effect)
            {
                this.loadEffectObj = effect.gameObject;
                this.effect = effect;
            }

        }

        public enum LoadEffectType
        {
            None,
            LoadingIcon,
            FullScreenWhiteMask,
            FullScreenLoading,
            Progress,
            Tips,
            TutorialTips,
            BattleTips,
            TutorialResultTips,
            TutorialAllResultTips,
            FullScreenLoadingBase,
        }

        /// <summary>
        /// Filled once in Awake, keyed by each effect's own effectType value.
        /// </summary>
        private Dictionary<LoadEffectType, LoadEffect> cacheEffect = new Dictionary<LoadEffectType, LoadEffect>();

        public LoadEffect Show(LoadEffectType type, Action<LoadingEffectBase> onShow = null)
        {
            // An unregistered type throws KeyNotFoundException from the dictionary lookup.
            cacheEffect[type].effect.Show(onShow);
            return cacheEffect[type];
        }

        public LoadEffect Hide(LoadEffectType type, Action onHide = null)
        {
            cacheEffect[type].effect.Hide(onHide);
            return cacheEffect[type];
        }

        public LoadingEffectBase GetEffect(LoadEffectType type)
        {
            return cacheEffect[type].effect;
        }

        public T GetEffect<T>(LoadEffectType type) where T : LoadingEffectBase
        {
            var effect = cacheEffect[type].effect;
            // A direct cast, so asking for the wrong subclass throws InvalidCastException.
            return (T)effect;
        }

        public void OnShowTransition(LoadEffectType effectType)
        {
            cacheEffect[effectType].isActive = true;
        }

        public void OnHideTransition(LoadEffectType effectType)
        {
            cacheEffect[effectType].isActive = false;
        }

        protected override void Awake()
        {
            base.Awake();
            // The container prefab must exist at this Resources path, and every effect is found
            // inside it.
            var containerAsset = Resources.Load<GameObject>("Prefabs/Common/Loading/Container");
            var container = GameObject.Instantiate(containerAsset);
            container.transform.SetParent(transform, false);

            var effects = container.GetComponentsInChildren<LoadingEffectBase>(true);
            effects.ToList().ForEach(component =>
            {
                cacheEffect[component.effectType] = new LoadEffect(component);
            });
        }

        public GameObject GetSingletonParent()
        {
            return LorrorenRootObject.Instance().gameObject;
        }

        public bool IsPersistentSingleton
        {
            get { return true; }
        }
    }
}
