/*
 * Lets content inside a popup close its own frame; it does nothing until PopupFrame.SetInnerObj
 * has set popupFrame.
 */
using UnityEngine;

namespace Ralvizo
{
	public class PopupInner : MonoBehaviour
	{
		// ポップアップウインドウの開閉処理用
		[System.NonSerialized]
		public PopupFrame popupFrame;
		public void ClosePopup()
		{
			if(popupFrame != null)
			{
				popupFrame.Close();
			}
		}
	}
}
