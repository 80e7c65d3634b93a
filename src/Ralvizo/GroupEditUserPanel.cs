using UnityEngine;

namespace Ralvizo
{
    /// <summary>
    /// User row of ChatPopupGroupAddDeleteList. In invite mode its button invites the user to the
    /// current group room, otherwise it removes the user from it.
    /// </summary>
    public class GroupEditUserPanel : ChatPopupUserListPrefab
    {
        public GameObject objInviteButton;
        public GameObject objDeleteButton;

        public void SetActiveButton(bool isInviteMode)
        {
            objInviteButton.SetActive(isInviteMode);
            objDeleteButton.SetActive(!isInviteMode);
        }

        public void OnClickButton()
        {
            InGameChat.Instance.SelectedUser = ChatUser;
            RalvizoSingletonMonoBehaviour<ChatBlockManager>.Instance.ChatPopupGroupAddDeleteList.OpenPopupConfirm(ChatUser.relationship == "ACCEPT");
        }
    }
}
