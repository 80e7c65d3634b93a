/*
 * Fills a player detail popup and runs the relationship actions behind its buttons. SetUI looks up
 * the stored relationship for the user, picks one of three button sets from it, and passes the
 * user and unit data on to popupUserDetail. Each confirm handler sends a request through
 * InGameChat, and on the reply ResetUser fetches the user again and calls SetUI, so the buttons
 * follow the new relationship. userData and relation are kept from the last SetUI call, and the
 * block, unblock and invite handlers read them, so SetUI must run before any button is used.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Ralvizo
{
    /// <summary>
    /// Player detail popup; the buttons shown follow the viewer's relationship with the player.
    /// </summary>
    public class ChatPopupUserDetail : MonoBehaviour
    {
        /// <summary>
        /// Set by SetUI and read by every action handler; it stays null until SetUI has run.
        /// </summary>
        UserDataRecord userData;
        /// <summary>
        /// Never null after SetUI, because a missing record is replaced by one built from the user
        /// data.
        /// </summary>
        RelationshipDataRecord relation;
        public PopupInnerUserDetail popupUserDetail;
        public GameObject objButtonModeFriend;
        public GameObject objButtonModeUser;
        public GameObject objButtonModeBlackList;
        public GameObject[] objInviteButtons;

        private FriendDataAccess friendDataAccess = new FriendDataAccess();

        public void SetUI(UserDataRecord userDataRecord, UserUnitDataRecord userUnitDataRecord, UnitIcon.UnitIconData data, Sprite spriteColosseumClass)
        {
            this.popupUserDetail.UserId = userDataRecord.userId;
            userData = userDataRecord;
            // Returns null when no relationship is stored for this user, which is the first case
            // below.
            relation = friendDataAccess.GetRelationshipDataByUserId(userDataRecord.userId);

            if (relation == null)
            {
                this.SetActiveButton(EnumButtonMode.User);
                // Built after the buttons are chosen, so OnClickInvite and OnRemoveBlockClick
                // still have a relation to pass on for a stranger.
                relation = RelationshipDataRecord.FromUserData(userDataRecord, userUnitDataRecord);
            }
            else if (relation.relationship == "BLOCK")
            {
                this.SetActiveButton(EnumButtonMode.BlackList);
            }
            else if (relation.relationship == "ACCEPT")
            {
                // Only the exact strings BLOCK and ACCEPT pick their own button sets; any other
                // stored value falls through to the user buttons.
                this.SetActiveButton(EnumButtonMode.Friend);
            }
            else
            {
                this.SetActiveButton(EnumButtonMode.User);
            }

            this.popupUserDetail.SetUIUser(userDataRecord, spriteColosseumClass);
            this.popupUserDetail.SetUIUnit(data, userUnitDataRecord);
        }

        /// <summary>
        /// Fetches the user again and redraws after a relationship change. The unit icon and class
        /// sprite are passed as null.
        /// </summary>
        void ResetUser()
        {
            if (userData != null)
                InGameChat.Instance.GetChatUserDetail(userData.userId, res =>
                {
                    this.SetUI(res.userDataRecord, res.userUnitDataRecord, null, null);
                });
        }

        public void OnBlockConfirmClick()
        {
            // After a block, a group chat only refreshes this popup, while a direct chat is
            // closed.
            InGameChat.Instance.BlockUser(userData.userId, () =>
            {
                // If the current room is neither a group chat nor a direct chat, the reply does
                // nothing.
                if (InGameChat.Instance.CurrentRoom.isGroupChat)
                {
                    ResetUser();
                }
                else if (InGameChat.Instance.CurrentRoom.isDirectChat)
                {
                    RalvizoSingletonMonoBehaviour<ChatBlockManager>.Instance.CloseChatRoom();
                }
            });
        }

        public void OnBlockClick(PopupButton button)
        {
            // The confirm popup is given this player before it opens, so its own handler knows
            // whom to block.
            button.objPopupInner.GetComponent<ChatPopupBlackListConfirm>().SetUI(userData);
            button.PopupOpen();
        }

        public void OnRemoveFriendConfirmClick()
        {
            InGameChat.Instance.RemoveFriend(userData.userId, () =>
            {
                ResetUser();
            });
        }


        public void OnRemoveFriendClick(PopupButton button)
        {
            // The confirm popup gets no data here; OnRemoveFriendConfirmClick reads userData from
            // this popup instead.
            button.PopupOpen();
        }

        public void OnRemoveBlockConfirmClick()
        {
            // When SetUI has not run yet, no request is sent and the click does nothing.
            if (userData != null)
                InGameChat.Instance.UnblockUser(userData.userId, () =>
                {
                    ResetUser();
                });
        }

        public void OnRemoveBlockClick(PopupButton button)
        {
            button.objPopupInner.GetComponent<ChatPopupBlackListRemove>().SetUI(relation);
            button.PopupOpen();
        }

        public void OnRequestFriendConfirmClick()
        {
            InGameChat.Instance.RequestFriend(userData.userId, () =>
            {
                ResetUser();
            });
        }


        public enum EnumButtonMode
        {
            Friend,
            User,
            BlackList
        }

        /// <summary>
        /// Invite buttons show only inside a group chat, whatever the relationship.
        /// </summary>
        public void SetActiveButton(EnumButtonMode enumMode)
        {
            foreach (GameObject obj in objInviteButtons)
            {
                // A null current room counts as not a group chat, so the invite buttons are
                // hidden.
                obj.SetActive(InGameChat.Instance.CurrentRoom != null && InGameChat.Instance.CurrentRoom.isGroupChat);
            }

            // All three button sets are hidden first, so exactly one is shown after the switch.
            objButtonModeFriend.SetActive(false);
            objButtonModeUser.SetActive(false);
            objButtonModeBlackList.SetActive(false);

            switch (enumMode)
            {
                case EnumButtonMode.Friend:
                    objButtonModeFriend.SetActive(true);
                    break;
                case EnumButtonMode.User:
                    objButtonModeUser.SetActive(true);
                    break;
                case EnumButtonMode.BlackList:
                    objButtonModeBlackList.SetActive(true);
                    break;
            }
        }



        public void OnClickInvite()
        {
            // Opens a direct chat named after the player, with the relationship converted into the
            // single member.
            InGameChat.Instance.CreateRoom(userData.name, 0, EnumChatCategory.Private, new List<ChatUser>(){
            ChatUser.FromRelation(relation)
            },
            roomdata =>
            {
                // The detail popup is closed first, and then the new room is opened from the
                // returned room data.
                GetComponentInParent<PopupInner>().ClosePopup();
                RalvizoSingletonMonoBehaviour<ChatBlockManager>.Instance.OpenChatRoomByData(roomdata);
            });
        }
    }
}
