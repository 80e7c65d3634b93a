/*
 * Responds to an entry click by writing a log message and then opening the success popup, checking
 * no condition first.
 */
using UnityEngine;
using Ralvizo ;

namespace Ralvizo {
public class FriendSearchEntryButton : MonoBehaviour {
    public PopupButton popupSuccess;
    public PopupButton popupMyFriendMax;
    public PopupButton popupPartnerFriendMax;

    /// <summary>
    /// エンター
    /// </summary>
    public void OnClickEntry () {
        ValbeTec.StaticUnityLoggerT<Debug>.Log ("ポップアップ 出し分け");
        popupSuccess.PopupOpen();
	}
}
}
