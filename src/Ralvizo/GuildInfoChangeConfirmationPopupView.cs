/*
 * Shows a guild's edited name, description and approval type in a confirmation popup. On confirm
 * it passes the stored values to the inherited guildInfoController's UpdateGuildData. Initialize
 * must run first, because it sets both the stored values and the labels.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Ralvizo
{
	public class GuildInfoChangeConfirmationPopupView : BaseGuildView {
#pragma warning disable 0649

		[SerializeField]
		private Text guildName;

		[SerializeField]
		private Text guildDescription;

		[SerializeField]
		private Text guildType;

		private string guildNameData;
		private string guildDescriptionData;
		private GuildCode.ApprovalType guildTypeData;

#pragma warning restore 0649


		public void Initialize(
			string guildNameData,
			string guildDescriptionData,
			GuildCode.ApprovalType guildType)
		{
			this.guildNameData = guildNameData;
			this.guildDescriptionData = guildDescriptionData;
			this.guildTypeData = guildType;

			setGuildInfoChangeData();
		}

		private void setGuildInfoChangeData()
		{
			guildName.text = guildNameData;
			guildDescription.text = guildDescriptionData;

			// Only Approval gets the approval-required label; every other value shows the
			// open-join label.
			if (guildTypeData != GuildCode.ApprovalType.Approval) {
				guildType.text = "誰でも参加";
			} else {
				guildType.text = "承認が必要";
			}
		}

		public void UpdateGuildData()
		{
			guildInfoController.UpdateGuildData(guildNameData, guildDescriptionData, guildTypeData);
		}
	}
}
