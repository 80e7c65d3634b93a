/*
 * Forwards the all-receive button press to the controller's important-present check, and this
 * class does nothing else on that click.
 */
using UnityEngine;
using Lorroren.Common;

namespace Ralvizo
{
	/// <summary>
	/// すべて受け取るボタンの表示を管理するViewクラス
	/// </summary>
	public class PresentAllReceiptButtonView :BasePresentView
	{

		private PresentLineButtonModel[] presentLineButtonModelList;
		
		/// <summary>
		/// すべて受け取るボタン押下時
		/// </summary>
		public void OnClickAllReceiptButton ()
		{
			//重要アイテムが付属しているか
			controller.checkImportantPresent ();
		}
	}
}
