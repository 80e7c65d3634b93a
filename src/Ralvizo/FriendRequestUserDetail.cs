/*
 * Holds the reference through which the request list reaches its user-detail popup.
 */
using UnityEngine;

namespace Ralvizo
{
    public class FriendRequestUserDetail : MonoBehaviour
    {
        public PopupInnerUserDetail popupUserDetail;
    }
}
