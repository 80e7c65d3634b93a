/*
 * Holds the guild name, description and approval type chosen on the create screen and shows them
 * in the confirmation popup. On confirm it passes the same stored values to the inherited
 * guildCreateController's CreateGuildData. SetGuildCreateData must run before CreateGuildData, or
 * the request goes out with unset fields.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Ralvizo
{
	public class GuildCreateConfirmationPopupView : BaseGuildView {
#pragma warning disable 0649

		[SerializeField]
		private Text guildName;

		[SerializeField]
		private Text guildDescription;

		[SerializeField]
		private Text guildApprovalType;

		/// <summary>
		/// These copies, not the Text labels, are what CreateGuildData sends, so the request
		/// carries the exact input strings and enum value.
		/// </summary>
		private string guildNameData;
		private string guildDescriptionData;
		private GuildCode.ApprovalType guildApprovalTypeData;

#pragma warning restore 0649


		public void SetGuildCreateData(string guildName, string guildDescription, GuildCode.ApprovalType guildApprovalType)
		{
			this.guildNameData = guildName;
			this.guildDescriptionData = guildDescription;
			this.guildApprovalTypeData = guildApprovalType;

			this.guildName.text = guildName;
			this.guildDescription.text = guildDescription;

			// Any type other than NotApproval is shown as requiring approval.
			if (guildApprovalType == GuildCode.ApprovalType.NotApproval) {
				this.guildApprovalType.text = "誰でも参加";
			} else {
				this.guildApprovalType.text = "承認が必要";
			}
		}

		public void CreateGuildData()
		{
			guildCreateController.CreateGuildData(guildNameData, guildDescriptionData, guildApprovalTypeData);
		}
	}
}
