/*
 * Lists users while editing the members of an existing group, based on SearchUserListPanel. The
 * inherited isInviteMode picks the source: in invite mode, searches go to
 * InGameChat.FindAcceptGroupUsers and drop anyone already in RoomUsers. Otherwise, the current
 * RoomUsers are filtered by name. Rows are GroupEditUserPanel components, and confirmation
 * forwards to the group settings popup before a confirm popup opens.
 */
using Lorroren.ResourceManager;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Ralvizo
{
    public class ChatPopupGroupAddDeleteList : SearchUserListPanel
    {
        public ChatPopupNewGroupSetting chatPopupNewGroupSetting;
        public PopupButton popupButtonConfirm;

        protected override void BindData(GameObject obj, ChatUser user, UnitIcon.UnitIconData data)
        {
            var comp = obj.GetComponent<GroupEditUserPanel>();
            if (comp)
            {
                comp.InitData(user, data);
                // The row's button is shown or hidden to match the current mode.
                comp.SetActiveButton(isInviteMode);
            }
        }

        protected override void SearchUsers(string keyword, Action<List<ChatUser>> callback)
        {
            if (this.isInviteMode)
            {
                InGameChat.Instance.FindAcceptGroupUsers(keyword, users =>
                {
                    callback(users.Where(rec => !InGameChat.Instance.RoomUsers.Exists(user => user.userId == rec.userId)).ToList());
                });
            }
            else
            {
                // Matching is a case-sensitive substring test, so an empty keyword lists every
                // room member.
                callback(InGameChat.Instance.RoomUsers.Where(rec => rec.name.Contains(keyword)).ToList());
            }
        }

        /// <summary>
        /// Each row whose user id matches is destroyed and also removed from userPanelList in the
        /// same pass.
        /// </summary>
        public void DeleteListById(int uid)
        {
            userPanelList.RemoveAll(obj =>
            {
                if (obj.GetComponent<GroupEditUserPanel>().ChatUser.userId == uid)
                {
                    Destroy(obj);
                    return true;
                }
                return false;
            });
        }

        /// <summary>
        /// In invite mode the list stays empty until the next search. Otherwise it is rebuilt from
        /// RoomUsers.
        /// </summary>
        public void DeleteList()
        {
            userPanelList.ForEach(obj => Destroy(obj));
            userPanelList.Clear();

            if (!this.isInviteMode)
            {
                StartCoroutine(this.MakeListSync(InGameChat.Instance.RoomUsers));
            }
        }

        /// <summary>
        /// The member is added or removed first, and only then does the confirm dialog open with
        /// the friend flag and the mode.
        /// </summary>
        public void OpenPopupConfirm(bool isFriend)
        {
            if (this.isInviteMode)
            {
                this.chatPopupNewGroupSetting.AddUser();
            }
            else
            {
                this.chatPopupNewGroupSetting.RemoveUser();
            }
            this.popupButtonConfirm.objPopupInner.GetComponent<ChatGroupAddDeleteConfirm>().SetUI(isFriend, this.isInviteMode);
            this.popupButtonConfirm.PopupOpen();
        }
    }
}
