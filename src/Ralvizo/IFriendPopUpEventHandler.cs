/*
 * Event handler that opens a user detail from a user id, unit icon data and a colosseum class
 * sprite.
 */
namespace Ralvizo {
    public interface IFriendPopUpEventHandler : UnityEngine.EventSystems.IEventSystemHandler {
        void OpenUserDetail(int userId, UnitIcon.UnitIconData data, UnityEngine.Sprite spriteColosseumClass);
    }
}
