/*
 * Writes the friend count and limit to text fields, and shows the request badge with its number
 * only when there are pending requests.
 */
using UnityEngine;
using uTools;

namespace Ralvizo
{
	/// <summary>
	/// フレンドTOPUI表示
	/// </summary>
    public class FriendTopView : MonoBehaviour
    {
		#region インスペクタ用
		public UnityEngine.UI.Text textFriendNum;
		public UnityEngine.UI.Text textFriendMax;
		public UnityEngine.UI.Text textFriendRequestNum;
		public GameObject objFirnedRequestIcon;
		#endregion

		/// <summary>
		/// UI設定
		/// </summary>
		public void SetUI(string strFriendNum, string strFriendMax,int iRequestNum)
		{
			this.textFriendNum.text = strFriendNum; // フレンド数
			this.textFriendMax.text = strFriendMax;// 最大数

			if (iRequestNum > 0)
			{
				textFriendRequestNum.text = iRequestNum.ToString();
				objFirnedRequestIcon.SetActive(true);
			}
			else
			{
				// At zero the badge is hidden but its number text is not updated, so it keeps the
				// last count.
				objFirnedRequestIcon.SetActive(false);
			}
		}

    }
}
