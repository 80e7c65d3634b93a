/*
 * OK, cancel and resume handlers that take no arguments, dispatched as an IEventSystemHandler.
 */
namespace Ralvizo {
    public interface IAppNetworkErrorButton : UnityEngine.EventSystems.IEventSystemHandler {
        void OnOK();
        void OnCancel();
        void OnResume();
    }
}
