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
			// The member name is wrapped in red rich text inside the prompt, and only the prompt
			// template goes to the localization lookup.
			guildName.text = string.Format(T.Get().GetString("<color=#F00>{0}</color>をメンバーから除名します。\nよろしいですか？"), memberData.UserName);
		}
		
		//ギルドメンバー除名
		public void BanGuildMember() {
			// This forwards the member set in Initialize, so Initialize has to run first.
			guildMemberExpulsionController.BanGuildMember(memberData);
		}   
	}//ClassEnd
}//Ralvizo
