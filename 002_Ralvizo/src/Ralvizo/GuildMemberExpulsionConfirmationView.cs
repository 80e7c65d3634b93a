using UnityEngine;
using UnityEngine.UI;
using Ralvizo;
using Lorroren.Localize;

namespace Ralvizo
{
	public class GuildMemberExpulsionConfirmationView : BaseGuildView
	{
		[SerializeField]
		private Text guildName;
		GuildUserDataEntity memberData;
		public void Initialize(GuildUserDataEntity memberData) {
			this.memberData = memberData;
			setMemberName();
		}

		// メンバーの名前をセット
		void setMemberName(){
			// The member name is wrapped in red rich text inside the prompt, and the whole string
			// goes to the localization lookup.
			guildName.text = T.Get().GetString("<color=#F00>" + memberData.UserName + "</color>をメンバーから除名します。\nよろしいですか？");
		}
		
		//ギルドメンバー除名
		public void BanGuildMember() {
			// This forwards the member set in Initialize, so Initialize has to run first.
			guildMemberExpulsionController.BanGuildMember(memberData);
		}   
	}//ClassEnd
}//Ralvizo
