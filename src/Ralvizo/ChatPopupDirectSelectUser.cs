/*
 * Search panel for starting a direct chat: it searches users who accept direct messages, removes
 * those who already share a direct room, and binds each remaining user to a selectable row.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Ralvizo
{
    public class ChatPopupDirectSelectUser : SearchUserListPanel
    {
        protected override void BindData(GameObject obj, ChatUser user, UnitIcon.UnitIconData data)
        {
            var component = obj.GetComponent<ChatPopupDirectSelectUserPrefab>();
            if (component != null)
            {
                component.InitData(user, data);
            }
        }

        protected override void SearchUsers(string keyword, System.Action<List<ChatUser>> callback)
        {
            InGameChat.Instance.FindAcceptDirectUsers(keyword, users =>
            {
                // Example: user 42 is dropped if any room has isDirectChat set and otherUserId 42.
                callback(users.Where(rec => !InGameChat.Instance.Rooms.Exists(room => room.isDirectChat && room.otherUserId == rec.userId)).ToList());
            });
        }
    }
}
