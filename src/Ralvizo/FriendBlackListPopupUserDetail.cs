/*
 * Singleton holding a reference to the black list user detail popup.
 */
using UnityEngine;

using UnityEngine.UI;
namespace Ralvizo
{
	public class FriendBlackListPopupUserDetail :  RalvizoSingletonMonoBehaviour<FriendBlackListPopupUserDetail>
	{
		public PopupInnerUserDetail popupUserDetail;

	}
}
