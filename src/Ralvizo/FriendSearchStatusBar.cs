/*
 * Shows the friend count and maximum in two text fields, exactly as the strings are given.
 */
using UnityEngine;

namespace Ralvizo
{
    public class FriendSearchStatusBar : MonoBehaviour
    {
		#region インスペクタ用
		public UnityEngine.UI.Text textFriendNum;
		public UnityEngine.UI.Text textFriendMax;
		#endregion

        public void SetUI(string strFriendNum, string strFriendMax)
        {
			this.textFriendNum.text = strFriendNum; // フレンド数
			this.textFriendMax.text = strFriendMax;// 最大数
        }
    }
}
