 /*
  * Forwards the receive-all confirmation popup's OK and NO presses to the current page's
  * controller. OK opens the completion popup, and NO goes to the controller's handler for
  * declining.
  */
 using UnityEngine;
 using Lorroren.Common;

namespace Ralvizo
{
	/// <summary>
	/// すべて受け取るの確認ポップアップの表示を管理するViewクラス
	/// </summary>
	public class AllReceiptConfirmationPopupView: BasePresentView {

	    /// <summary>
	    /// 確認OKボタン押下時
	    /// </summary>
		public void OnClickOKButton()
		{
			controller.OpenPopUpAllReceiptCompletion();
		}
	    
	    /// <summary>
	    /// 確認NOボタン押下時
	    /// </summary>
		public void OnClickNOButton()
		{
			controller.OnClickAllReceiptConfirmationNOButton();
		}
	}
}
