/*
 * Plays the UI select sound for popup buttons wired to it.
 */
using UnityEngine;

namespace Ralvizo
{
	public class FriendListPopupView : MonoBehaviour
	{
		
		public void OnClickButtonSound ()
		{
			SoundManager.Instance.Play (Sound.Main.Se_Ui_Select);
		}
	}
}
