using UnityEngine;

namespace Ralvizo
{
	/// <summary>
	///  プレゼントビューのルートクラス
	/// </summary>
	public class BasePresentView : MonoBehaviour {
		private GameObject originalparent;				//!< 親オブジェクト

		/// <summary>
		/// プレゼントコントローラー
		/// </summary>
		protected PresentController controller{
			get{
				// The cast throws InvalidCastException if the current page controller is not a
				// PresentController.
				return (PresentController)Lorroren.Common.SingletonGameObjectComponent<PageSwitcher>.Instance.currentPageController;
			}
		}
		
		/// <summary>
		/// 親オブジェクト
		/// </summary>
		public GameObject Originalparent{
			get{ return originalparent; }
		}

		/// <summary>
		/// 親オブジェクトを設定
		/// </summary>
		public void SetParent(GameObject parent) {
			originalparent = parent;
			//キープ
			this.transform.SetParent(parent.transform, true);
		}
	}
}
