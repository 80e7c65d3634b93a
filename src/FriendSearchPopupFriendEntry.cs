/*
 * Shows a player name followed by the inspector-set comment text in one label.
 */
using UnityEngine;

public class FriendSearchPopupFriendEntry : MonoBehaviour {
	public UnityEngine.UI.Text	textComment;
	public string strComment;
	public void SetUI(string strPlayerName){
		textComment.text = strPlayerName + strComment;
	}
}
