using UnityEngine;
using Lorroren.ResourceManager;

namespace Ralvizo
{
	/// <summary>
	/// SetUI and OnClickOKButton have no body, so opening this popup shows nothing from the model.
	/// </summary>
	public class ReceiptCompletionPopupView : BasePresentView
	{
		/// <summary>
		/// UI初期化
		/// </summary>
		/// <param name="model">モデル</param>
		public void SetUI(PresentLineButtonModel model)
		{

		}

		/// <summary>
		/// OKボタン押下時の処理
		/// </summary>
		public void OnClickOKButton()
		{
	
		}
	}
}
