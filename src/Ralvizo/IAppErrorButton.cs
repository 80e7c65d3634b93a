/*
 * OK, cancel and resume handlers, each given a System.Action callback; as an IEventSystemHandler
 * it can be targeted by Unity's ExecuteEvents.
 */
namespace Ralvizo {
    public interface IAppErrorButton : UnityEngine.EventSystems.IEventSystemHandler {
        void OnOK(System.Action callback);
        void OnCancel(System.Action callback);
        void OnResume(System.Action callback);
    }
}
