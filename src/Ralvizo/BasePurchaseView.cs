/*
 * Gives derived views the page switcher's current page controller; the cast succeeds only while a
 * PurchaseController page is active.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Ralvizo
{
	/// <summary>
	/// 購入画面ベースViewクラス
	/// </summary>
	public class BasePurchaseView : MonoBehaviour
	{
		protected PurchaseController controller
		{
			get { return (PurchaseController)Lorroren.Common.SingletonGameObjectComponent<PageSwitcher>.Instance.currentPageController; }
		}
	}
}
