/*
 * Lists users while a new group is being built, based on SearchUserListPanel. In invite mode,
 * search results drop users already in RoomUsers or already picked in
 * ChatPopupNewGroup.selectedUsers. Otherwise, the list shows the picked users filtered by name.
 * Rows are GroupCreateUserPanel components, and picks are forwarded to ChatPopupNewGroup, which
 * calls DeleteListById to keep this list in step.
 */
using Lorroren.ResourceManager;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Ralvizo
{
    public class ChatPopupGroupSelectList : SearchUserListPanel
    {
        public ChatPopupNewGroup chatPopupNewGroup;

        public PopupButton popupButtonConfirm;

        protected override void BindData(GameObject obj, ChatUser user, UnitIcon.UnitIconData data)
        {
            var comp = obj.GetComponent<GroupCreateUserPanel>();
            if (comp)
            {
                comp.InitData(user, data);
                comp.SetActiveButton(this.isInviteMode);
            }
        }

        protected override void SearchUsers(string keyword, Action<List<ChatUser>> callback)
        {
            if (this.isInviteMode)
            {
                InGameChat.Instance.FindAcceptGroupUsers(keyword, users =>
                {
                    // A found user who is already selected is filtered out, so the same person
                    // cannot be picked twice.
                    callback(users.Where(rec => !InGameChat.Instance.RoomUsers.Exists(user => user.userId == rec.userId) && !chatPopupNewGroup.selectedUsers.Exists(user => user.userId == rec.userId)).ToList());
                });
            }
            else
            {
                // The substring test is case-sensitive, and an empty keyword returns every
                // selected user.
                callback(chatPopupNewGroup.selectedUsers.Where(rec => rec.name.Contains(keyword)).ToList());
            }
        }

        public void DeleteListById(int uid)
        {
            // Matching rows are destroyed and dropped from userPanelList in a single RemoveAll
            // pass.
            userPanelList.RemoveAll(obj =>
            {
                if (obj.GetComponent<GroupCreateUserPanel>().ChatUser.userId == uid)
                {
                    Destroy(obj);
                    return true;
                }
                return false;
            });
        }

        /// <summary>
        /// Outside invite mode the list is rebuilt at once from the current selection. In invite
        /// mode it stays empty until the next search.
        /// </summary>
        public void DeleteList()
        {
            userPanelList.ForEach(obj => Destroy(obj));
            userPanelList.Clear();

            if (!this.isInviteMode)
            {
                StartCoroutine(this.MakeListSync(chatPopupNewGroup.selectedUsers));
            }
        }

        /// <summary>
        /// The mode decides the direction: invite mode selects the user and the other mode
        /// deselects them, both through ChatPopupNewGroup.
        /// </summary>
        public void OpenPopupConfirm(bool isFriend, UnitIcon.UnitIconData data)
        {
            if (this.isInviteMode)
            {
                this.chatPopupNewGroup.SelectUser(data);
            }
            else
            {
                this.chatPopupNewGroup.DeselectUser(data);
            }
        }
    }
}
