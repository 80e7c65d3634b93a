/*
 * Writes the given string, such as a request count, into one label.
 */
using UnityEngine;
using UnityEngine.UI;

public class FriendRequestPopApproval : MonoBehaviour
{
    #region Field
    public Text textComment;
    public void SetUI(string strNumber)
    {
        textComment.text = strNumber;
    }

    #endregion

}
