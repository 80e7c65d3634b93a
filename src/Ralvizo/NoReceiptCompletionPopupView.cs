using UnityEngine;

namespace Ralvizo
{
	/// <summary>
	/// 「すべて受け取る」後の、受取不可報酬がある「さらに受け取る」の、受け取る完了ポップアップ（受取不可報酬あり）の表示を管理するViewクラス
	/// </summary>
	public class NoReceiptCompletionPopupView : BasePresentView{
	    
		/// <summary>
		/// 受取不可報酬あり完了ポップアップ確認ボタン押下時
		/// </summary>
		public void OnClickConfirmButton(){

			//任務報酬画面　受け取る完了ポップアップ（受け取れない報酬あり）　確認ボタン
			controller.OnClickNotReceiptConfirmButton();
		}
	}
}
