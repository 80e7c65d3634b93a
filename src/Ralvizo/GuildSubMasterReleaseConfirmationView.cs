/*
 * Confirmation popup for removing a sub-master: Initialize stores the chosen member and writes the
 * localized question, with that member's name in red, and DismissalRoleSubMaster passes the same
 * member to the appointment controller.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Ralvizo
{
    public class GuildSubMasterReleaseConfirmationView : BaseGuildView
    {

        [SerializeField]
        private Text guildName;

        private GuildUserDataEntity memberData;

        public void Initialize(GuildUserDataEntity memberData)
        {
            this.memberData = memberData;
            setMemberName();
        }

        private void setMemberName()
        {
            guildName.text = string.Format(Lorroren.Localize.T.Get().GetString("<color=#F00>{0}</color>をサブマスターから解除します。\nよろしいですか？"), memberData.UserName);
        }

        /// <summary>
        /// Uses the member stored by the last Initialize call.
        /// </summary>
        public void DismissalRoleSubMaster()
        {
            guildSubMasterAppointmentController.DismissalRoleSubMaster(memberData);
        }
    }
}
