/*
 * Sets the question label to the user name, a newline and strText.
 */
using UnityEngine;
using UnityEngine.UI;

public class FriendBlackListPopupRelease : MonoBehaviour
{
	public Text textQuestion;

	public string strText;

	public void SetUIText (string strUserName)
	{
		textQuestion.text = strUserName + "\n" + strText;
	}
}
