using UnityEngine;
using Lorroren.Common;

namespace Ralvizo
{
	/// <summary>
	/// 「すべて受け取る」ポップアップ（完了）の表示を管理するViewクラス
	/// </summary>
	public class AllReceiptCompletionPopupView :BasePresentView {
	    
	    /// <summary>
	    /// プレゼント内容のUIを設定
	    /// </summary>
		public void SetUI (long[] presentDataIdList)
		{

		}

	    /// <summary>
	    /// 完了ポップアップOKボタン押下時
	    /// </summary>
		public void OnClickOKButton()
		{
			//任務報酬画面　すべて受け取る完了ポップアップ
		}
	}
}
