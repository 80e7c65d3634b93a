/*
 * Event handler told to show or hide a transition for a LoadingWindow.LoadEffectType.
 */
namespace Ralvizo {
    public interface ILoadingEffect : UnityEngine.EventSystems.IEventSystemHandler {
        void OnShowTransition(LoadingWindow.LoadEffectType effectType);
        void OnHideTransition(LoadingWindow.LoadEffectType effectType);
    }
}
