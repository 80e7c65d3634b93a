/*
 * Event handler that runs a sort described by a UnitSortMenuModel.
 */
namespace Ralvizo {
    public interface IUnitSortPopUpEventHandler : UnityEngine.EventSystems.IEventSystemHandler {
        void ExecSort(UnitSortMenuModel model);
    }
}
