/*
 * Holds the inspector-set PopupInnerUserDetail for the friend search user detail popup.
 */
using UnityEngine;

namespace Ralvizo
{
	public class FriendSearchPopupUserDetail : MonoBehaviour
	{
		#region インスペクタ用
		public PopupInnerUserDetail popupUserDetail;
		#endregion
	}
}
