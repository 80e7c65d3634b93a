/*
 * Shows a user's profile and unit in a popup through PopupInnerUserDetail and sends a relationship
 * request for that user. SetUIUser stores the id that OnClickFriend uses, so it must run first;
 * guild data is applied only when not null.
 */
using UnityEngine;
using Lorroren.Common;
using Ralvizo;

namespace Ralvizo {
public class BattleResultPopupFriendInfo : MonoBehaviour {

    [SerializeField] private PopupInnerUserDetail userDetail;

    private int userId;

    public void SetUIUser(UserDataRecord userDataRecord, UserUnitDataRecord userUnitDataRecord, UnitIcon.UnitIconData data, Sprite spriteColosseumClass, GuildDataRecord guildData) {

        userId = userDataRecord.userId;
        userDetail.SetUIUnit(data, userUnitDataRecord);
        userDetail.SetUIUser(userDataRecord, spriteColosseumClass);

        if(guildData != null)
            userDetail.SetGuildData(guildData);
    }

    public void OnClickFriend(PopupButton popupButton) {
        FriendService.SetRelationshipDataRequest(userId, popupButton);
    }

}
}
