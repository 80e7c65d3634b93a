// The Resources assets the start loads (Resources.Load), as the project's Unity assets would hold
// them: prefabs with the project's own components, art left blank.
using System;
using UnityEngine;

namespace Ralvizo.Example
{
    /// <summary>
    /// Registers the Resources assets that the boot loads by path, each of them built through
    /// SceneKit; BootHost.Install calls Register before the first scene loads.
    /// </summary>
    public static class Assets
    {
        public static void Register()
        {
            // Lists TopScene as the only scene in the build, and registers it under
            // BuildData.AssetName.
            var build = new BuildData();
            build.BuildInScenes = new[] { "TopScene" };
            StandInHost.RegisterResource(BuildData.AssetName, build);
            StandInHost.RegisterResource("AssetBundleManifest", new AssetBundleManifest());

            // The sound sources live under this prefab's copy and are used on every scene.
            SceneKit.Prefab(SoundManager.PREFAB_PATH, typeof(CriAtom)).GetComponent<CriAtom>().dontDestroyOnLoad = true;

            // Each ErrorButton call below registers a prefab at "App/Prefabs/Error/" plus the
            // button name, for example "App/Prefabs/Error/ErrorButtonOK".
            SceneKit.Prefab("App/Prefabs/Error/ErrorPopup", typeof(AppErrorPopupController));
            ErrorButton("ErrorButtonOK", AppErrorHandler.PopupButtonStyle.OK);
            ErrorButton("ErrorButtonCancel", AppErrorHandler.PopupButtonStyle.Cancel);
            ErrorButton("ErrorButtonResume", AppErrorHandler.PopupButtonStyle.Resume);

            // The container prefab has no components of its own; each loading effect becomes a
            // child of it, named after its enum value.
            var container = SceneKit.Prefab("Prefabs/Common/Loading/Container");
            Effect(container, LoadingWindow.LoadEffectType.LoadingIcon, typeof(LoadingEffectIcon));
            Effect(container, LoadingWindow.LoadEffectType.FullScreenWhiteMask, typeof(LoadingEffectFade));
            Effect(container, LoadingWindow.LoadEffectType.FullScreenLoading, typeof(LoadingEffectFadeAndTips));
            Effect(container, LoadingWindow.LoadEffectType.FullScreenLoadingBase, typeof(LoadingEffectFadeAndTipsSimple));
            Effect(container, LoadingWindow.LoadEffectType.Progress, typeof(LoadingEffectProgress));
            Effect(container, LoadingWindow.LoadEffectType.Tips, typeof(LoadingEffectTips));
            Effect(container, LoadingWindow.LoadEffectType.TutorialTips, typeof(LoadingEffectTutorialTips));
            Effect(container, LoadingWindow.LoadEffectType.BattleTips, typeof(LoadingEffectBattleTips));
            Effect(container, LoadingWindow.LoadEffectType.TutorialResultTips, typeof(LoadingEffectTutorialResultTips));
        }

        /// <summary>
        /// Sets actionType through SceneKit.Set, which reads a non-public field by reflection and
        /// throws MissingFieldException if no class in the chain declares it.
        /// </summary>
        static void ErrorButton(string name, AppErrorHandler.PopupButtonStyle style)
        {
            var button = SceneKit.Prefab("App/Prefabs/Error/" + name, typeof(AppErrorButton));
            SceneKit.Set(button.GetComponent<AppErrorButton>(), "actionType", style);
        }

        /// <summary>
        /// The given component type must derive from LoadingEffectBase, because effectType is set
        /// through that base. The child starts inactive, for example LoadingIcon, and so shows
        /// nothing until the code activates it.
        /// </summary>
        static void Effect(GameObject container, LoadingWindow.LoadEffectType type, Type component)
        {
            var effect = SceneKit.Child(container, type.ToString(), component);
            effect.GetComponent<LoadingEffectBase>().effectType = type;
            effect.SetActive(false);
        }
    }
}
