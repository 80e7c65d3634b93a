/*
 * Fills three text fields of the player info screen from a PlayerInfoRes: the private battle play
 * count, and the private and online first-meeting counts shown as count/limit. When a count equals
 * its limit, the count alone is wrapped in a red rich-text color tag. Every string goes through
 * the localizer's GetString before display.
 */
using UnityEngine;
using UnityEngine.UI;


namespace Ralvizo
{
	/// <summary>
	/// プライベートバトルときを管理するViewクラス
	/// </summary>
	public class PlayerPrivateBattleView : BasePlayerInfoView {
		/// <summary>
		/// The three Text fields are serialized private fields set in the Inspector and written
		/// only by SetUI.
		/// </summary>
		[SerializeField]
		private Text 		textPrivateBattleNum;			//!< タイトル「プライベートバトル」の「回」のテキストコンポーネント
		[SerializeField]
		private Text 		textPrivateFirstMeetNum;		//!< タイトル「プライベートバトル 初遭遇」の「人」のテキストコンポーネント
		[SerializeField]
		private Text 		textOnlineFirstMeetNum;			//!< タイトル「オンラインバトル 初遭遇」の「人」のテキストコンポーネント

		/// <summary>
		/// プレイヤー情報のUIを設定
		/// </summary>
		public void SetUI(PlayerInfoRes playerInfo){
			textPrivateBattleNum.text = Lorroren.Localize.T.Get().GetString(playerInfo.battleUserCareerData.privatePlayCount.ToString());

			//プライベートバトル初遭遇
			if(playerInfo.privateBattle.firstRelationCount == playerInfo.privateBattle.firstRelationLimit) {
				// Example: count 10 and limit 10 give "<color=red>10</color>/10"; count 3 and
				// limit 10 give "3/10".
				textPrivateFirstMeetNum.text = Lorroren.Localize.T.Get().GetString("<color=red>"+playerInfo.privateBattle.firstRelationCount.ToString()+"</color>/"+
					playerInfo.privateBattle.firstRelationLimit.ToString());
			} else {
				textPrivateFirstMeetNum.text = Lorroren.Localize.T.Get().GetString(playerInfo.privateBattle.firstRelationCount.ToString()+"/"+
					playerInfo.privateBattle.firstRelationLimit.ToString());
			}

			//オンラインバトル初遭遇
			if(playerInfo.onlineBattle.onlineFirstRelationCount == playerInfo.onlineBattle.onlineFirstRelationLimit) {
				// Same red-at-limit rule as the private count; a count above its limit takes the
				// plain branch, since only equality turns it red.
				textOnlineFirstMeetNum.text = Lorroren.Localize.T.Get().GetString("<color=red>"+playerInfo.onlineBattle.onlineFirstRelationCount.ToString()+"</color>/"+
					playerInfo.onlineBattle.onlineFirstRelationLimit.ToString());
			} else {
				textOnlineFirstMeetNum.text = Lorroren.Localize.T.Get().GetString(playerInfo.onlineBattle.onlineFirstRelationCount.ToString()+"/"+
					playerInfo.onlineBattle.onlineFirstRelationLimit.ToString());
			}
		}
	}
}
