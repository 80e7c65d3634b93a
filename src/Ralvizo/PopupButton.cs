/*
 * Forwards UI button actions to the PopupManager singleton: opening objPopupInner in a frame
 * chosen by enuTitle, opening the shared error popup, or closing a frame.
 */
namespace Ralvizo
{
	using UnityEngine;
	
	public class PopupButton : MonoBehaviour
	{
		public GameObject objPopupInner;
		public string strTitle;
		public PopupManager.EnumTitle enuTitle;

		public void PopupOpen()
		{
			// Nothing opens if objPopupInner is already being shown, because MakePopup returns
			// early for content it already lists.
			RalvizoSingletonMonoBehaviour<PopupManager>.Instance.MakePopup(strTitle,objPopupInner, this.enuTitle);
		}
		

		public void ErrorPopupOpen(string strComment,string strTitle, PopupError.EnumButtonPatern enumPatern = PopupError.EnumButtonPatern.OK,PopupError.OnClickOK onOk = null,PopupError.OnClickNO onNo = null)
		{
            RalvizoSingletonMonoBehaviour<PopupManager>.Instance.OpenError(strComment, strTitle, enumPatern, onOk, onNo);
		}

		public void PopupClose()
		{
			objPopupInner.GetComponent<PopupFrame>().Close();
		}
	}
}
