/*
 * Fills the chat page's guild header from a GuildModel with the guild name, total wins, member
 * count and member cap, and marks the viewer's own role with a master or sub-master icon. The
 * controller calls SetGuildInfo once its base data is ready.
 */
using Lorroren;
using Lorroren.Localize;
using UnityEngine;
using UnityEngine.UI;

namespace Ralvizo {
	//--------------------------------------------------------------------------------
	//--------------------------------------------------------------------------------
	public class GuildChatGuildInfoView : BaseGuildView {
		[SerializeField] private Text guildName;
		[SerializeField] private Text guildTotalWinNum;
		[SerializeField] private Text guildRequirement;
		[SerializeField] private Text guildMember;
		[SerializeField] private Text guildMemberMax;
		[SerializeField] private Text badgeNum;
		[SerializeField] private GameObject guildMasterIcon;
		[SerializeField] private GameObject guildSubMasterIcon;

		//--------------------------------------------------------------------------------
		public void SetGuildInfo(GuildModel guildModel) {
			guildName.text			= guildModel.MyGuildData.GuildName;
			// Total wins and the member cap go through the localization lookup as strings, while
			// the member count on the next line does not.
			guildTotalWinNum.text	= T.Get().GetString(guildModel.MyGuildData.TotalWinCount.ToString());
			// The count comes from MemberNum, not from the length of the member list.
			guildMember.text		= guildModel.MyGuildData.MemberNum.ToString();
			guildMemberMax.text		= T.Get().GetString(guildModel.MyGuildData.MaxMember.ToString());

			// The Master and SubMaster branches only turn their own icon on and leave the other
			// one as it was.
			if (guildModel.MyRole == GuildCode.RoleType.Master) {
				guildMasterIcon.SetActive(true);
			}
			else if (guildModel.MyRole == GuildCode.RoleType.SubMaster) {
				guildSubMasterIcon.SetActive(true);
			}
			else {
				guildMasterIcon.SetActive(false);
				guildSubMasterIcon.SetActive(false);
			}
		}
	}
}
