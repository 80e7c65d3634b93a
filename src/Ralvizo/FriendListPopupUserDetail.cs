/*
 * Friend list user detail popup singleton; SetUI prefixes strComment and strBlockComment with the
 * player name, with no separator between them.
 */
using UnityEngine;

using UnityEngine.UI;

namespace Ralvizo
{
	public class FriendListPopupUserDetail : RalvizoSingletonMonoBehaviour<FriendListPopupUserDetail>
	{
		public PopupInnerUserDetail popupUserDetail;
		
		public Text textComment;
		public string strComment;
		
		public Text textBlockComment;
		public string strBlockComment;
		
		public void SetUI (string strPlayerName)
		{
			textComment.text = strPlayerName + strComment;
			textBlockComment.text = strPlayerName + strBlockComment;
		}
	}
}
