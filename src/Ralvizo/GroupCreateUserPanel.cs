using UnityEngine;

namespace Ralvizo
{
    /// <summary>
    /// User row of ChatPopupGroupSelectList. In invite mode its button picks the user for the new
    /// group, otherwise it takes the pick back.
    /// </summary>
    public class GroupCreateUserPanel : ChatPopupUserListPrefab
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
            RalvizoSingletonMonoBehaviour<ChatBlockManager>.Instance.ChatPopupGroupSelectList.OpenPopupConfirm(ChatUser.relationship == "ACCEPT", data);
        }
    }
}
