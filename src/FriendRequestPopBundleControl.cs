/*
 * Fills the bundle popup's friend count, friend limit and request count labels, then hands the
 * same request count string to the approval and rejection sub-views, so all three places show one
 * matching number.
 */
using UnityEngine;
using UnityEngine.UI;


public class FriendRequestPopBundleControl : MonoBehaviour
{
    #region Field
    public Text textFriendNum;
    public Text textFriendMax;
    public Text textRequestNum;

    public FriendRequestPopApproval friendRequestPopApproval;
    public FriendRequestPopBundleRejection friendRequestPopBundleRejection;

    public void SetUI(string strFriendNum, string strFriendMax, string strRequestNum)
    {
        textFriendNum.text = strFriendNum;
        textFriendMax.text = strFriendMax;
        textRequestNum.text = strRequestNum;
        friendRequestPopApproval.SetUI(strRequestNum);
        friendRequestPopBundleRejection.SetUI(strRequestNum);
    }
    #endregion
}
