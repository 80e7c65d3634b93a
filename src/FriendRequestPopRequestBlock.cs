/*
 * Sets its label to a player name joined directly to the strComment suffix, with no separator.
 */
using UnityEngine;
using UnityEngine.UI;

public class FriendRequestPopRequestBlock : MonoBehaviour
{
    #region Field
    public Text textComment;
    public string strComment;

    public void SetUI(string strPlayerName)
    {
        textComment.text = strPlayerName + strComment;
    }

    #endregion

}
