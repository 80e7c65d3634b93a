/*
 * Confirms a friend link found by pass number. The accept handler resends the stored number to the
 * server. When the server reports success, it refreshes the status bar with the accepted-friend
 * count and the friend limit, then opens the success popup.
 */
using UnityEngine;
using Ralvizo;
using System;

namespace Ralvizo {
public class FriendSearchPopupEntryConfirm : MonoBehaviour {
    /// <summary>
    /// フレンド画面側のユーザ情報
    /// </summary>
	public PopupInnerUserDetail popupUserDetail;
    public FriendSearchStatusBar StatusBar;

    private FriendDataAccess _cFriendDataAccess;
    private FriendDataAccess friendDataAccess
    {
        get
        {
            return this._cFriendDataAccess ?? (this._cFriendDataAccess = new FriendDataAccess());
        }
    }

    /// <summary>
    /// Set by FriendSearchPassSearchButton when it opens this popup; it must parse as an integer.
    /// </summary>
    public string inputNumber;

	public void OnClickAcceptPassNumber(FriendSearchEntryButton friendSearchEntryButton){

		RalvizoSingletonMonoBehaviour<PopupManager>.Instance.SetActiveLoading(true);
		var req = new FriendPassNumberInputReq ();
		req.passNumber = int.Parse(this.inputNumber);
		Action<FriendPassNumberAcceptRes> onSuccess = (res) =>
		{
			RalvizoSingletonMonoBehaviour<PopupManager>.Instance.SetActiveLoading(false);
            if (res.result)
			{
                var userDataAccess = new UserDataAccess();
                var userData = userDataAccess.GetUserData();
                StatusBar.SetUI(friendDataAccess.GetRelationshipDataCount("ACCEPT").ToString(), userData.maxFriend.ToString());
                friendSearchEntryButton.popupSuccess.PopupOpen();
			}
			else
			{
                friendSearchEntryButton.popupSuccess.ErrorPopupOpen(res.message, "エラー");
			}
		};
		// Transport errors only hide the loading overlay.
		Action<AppResErrorContainer> onError = (error) =>
		{
			RalvizoSingletonMonoBehaviour<PopupManager>.Instance.SetActiveLoading(false);
		};

		FriendService.AcceptPassNumber (req, onSuccess, onError);
	}	
}
}
