/*
 * Friend black list page controller. Show takes any cached unit-icon texture map from the page
 * parameters, gives it to the FriendBlackList component and starts that component's MakeList
 * coroutine. BackPage returns early while an error popup exists and closes the most recent active
 * popup if there is one. Otherwise it plays the close sound, copies the component's map back into
 * the same parameter slot and switches to FriendMainPage with that array.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Ralvizo
{
	public class FriendBlackListController : PageRoot
	{
		public GameObject objBlackList;
		public GameObject PopupInner;

		[HideInInspector]
		private object[]
			objParameters;
		
		public override void Show (object[] parameters = null)
		{
			base.Show ();

			// The map sits in slot 0 of a one-element array or slot 2 of a longer one;
			// two-element, empty or null parameters carry none.
			objParameters = parameters;

			//アイコンセットなしで戻ってきた
			if (objParameters != null && objParameters.Length == 1) {
				objBlackList.GetComponent<FriendBlackList> ().UnitIconTexture = objParameters [0] as IDictionary<string, Texture2D>;
			} else if (objParameters != null && objParameters.Length > 2) {
				objBlackList.GetComponent<FriendBlackList> ().UnitIconTexture = objParameters [2] as IDictionary<string, Texture2D>;
			}

			PopupManager.Instance.SetObjInner (PopupInner);

			StartCoroutine (objBlackList.GetComponent<FriendBlackList> ().MakeList ());
		}

		public override void BackPage ()
		{
			if (FindObjectsOfType<AppErrorPopupController> ().Length > 0) {
				return;
			}
			
			for (var i = PopupManager.Instance.objListViewingPopup.Count; i > 0; i--) {
				if (PopupManager.Instance.objListViewingPopup [i - 1].GetComponent<PopupInner> ().isActiveAndEnabled) {
					PopupManager.Instance.objListViewingPopup [i - 1].GetComponent<PopupInner> ().ClosePopup ();
					return;
				}
			}
			
			SoundManager.Instance.Play (Sound.Main.Se_Ui_Close);

			//アイコンセットを設定して戻る
			if (objParameters != null && objParameters.Length == 1) {
				objParameters [0] = objBlackList.GetComponent<FriendBlackList> ().UnitIconTexture;
			} else if (objParameters != null && objParameters.Length > 2) {
				objParameters [2] = objBlackList.GetComponent<FriendBlackList> ().UnitIconTexture;
			}
		
			PageSwitcher.Instance.SwitchPage ("FriendMainPage", objParameters);
		}

		public void OnClickButtonSound ()
		{
			SoundManager.Instance.Play (Sound.Main.Se_Ui_Select);
		}
	}
}
