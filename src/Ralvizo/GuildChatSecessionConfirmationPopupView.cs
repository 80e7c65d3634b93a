/*
 * Forwards the resignation confirm button to the guild chat controller, which shows loading,
 * resigns and switches pages.
 */
using UnityEngine;

namespace Ralvizo {
	//--------------------------------------------------------------------------------
	//--------------------------------------------------------------------------------
	public class GuildChatSecessionConfirmationPopupView : BaseGuildView {
		//--------------------------------------------------------------------------------
		public void ResignGuild() {
			guildChatController.ResignGuild();
		}
	}
}
