/*
 * Event handler that opens the item info popup for a model, or the item sort popup.
 */
namespace Ralvizo {
    public interface IItemPopUpEventHandler : UnityEngine.EventSystems.IEventSystemHandler {
        void OpenPopUpItemInfo(ItemIconButtonModel model);
        void OpenPopUpItemSort();
    }
}
