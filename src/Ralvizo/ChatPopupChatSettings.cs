/*
 * Two toggles mirror acceptGroup and acceptDirect, which are stored as 0 or 1. Confirm writes the
 * toggles back into the held settings object, sends it to InGameChat, and refreshes from
 * InGameChat.Settings in the callback. The blacklist button loads blocked users and builds the
 * list in the popup.
 */
using Lorroren;
using UnityEngine;
using UnityEngine.UI;

namespace Ralvizo
{
    public class ChatPopupChatSettings : MonoBehaviour
    {
        public Toggle ToogleAllowChat;
        public Toggle ToogleAllowNotification;

        private ChatSettings settings;

        public void SetUI(ChatSettings cs)
        {
            settings = cs;
            // A null record is stored but leaves the toggles as they were.
            if (cs != null)
            {
                // Any nonzero value shows as on.
                ToogleAllowChat.isOn = cs.acceptGroup != 0;
                ToogleAllowNotification.isOn = cs.acceptDirect != 0;
            }
        }

        public void OnToogleAllowChatChanged()
        {

        }

        public void OnClickConfirm()
        {
            settings.acceptGroup = ToogleAllowChat.isOn ? 1 : 0;
            settings.acceptDirect = ToogleAllowNotification.isOn ? 1 : 0;
            InGameChat.Instance.ChangeChatSettings(settings, () =>
            {
                SetUI(InGameChat.Instance.Settings);
                return;
            });
        }

        public void OnButtonBlackListClick(PopupButton button)
        {
            var popup = button.objPopupInner.GetComponent<ChatPopupBlackList>();
            InGameChat.Instance.GetBlockUsers(rs =>
            {
                popup.MakeList(rs);
                return;
            });
        }
    }
}
