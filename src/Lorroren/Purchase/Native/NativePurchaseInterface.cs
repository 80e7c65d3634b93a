/*
 * Static wrapper around one Java purchase bridge class. startSetup is the only place
 * purchaseUnityBridge is assigned, so any other method called before it throws
 * NullReferenceException. Each request carries a callback handle string and a GameObject name,
 * which the receivers use to match the reply.
 */
using UnityEngine;

namespace Lorroren.Purchase.Native
{
	/// <summary>
	/// Android unity bridge java class
	/// </summary>
	public class NativePurchaseInterface
	{
		private static AndroidJavaClass purchaseUnityBridge;
		
		/// <summary>
		/// 初期化
		/// </summary>
		public static void startSetup (string handle, string gameObject)
		{
			// Calling setup again replaces the held class object with a new one.
			purchaseUnityBridge = new AndroidJavaClass ("jp.co.daldatra.android.lorroren.purchase.PurchaseUnityBridge");
			purchaseUnityBridge.CallStatic ("startSetup", handle, gameObject);
		}

		/// <summary>
		/// 全アイテムリストを取得
		/// </summary>
		public static void getProductList (string productIdList, string handle, string gameObject)
		{
			PurchaseLogger.LogFormat ("getProductList {0}", productIdList);
			purchaseUnityBridge.CallStatic ("getProductList", productIdList, handle, gameObject);
		}

		/// <summary>
		/// 購入
		/// </summary>
		public static void purchaseProduct (string productId, string payload, string handle, string gameObject)
		{
			purchaseUnityBridge.CallStatic ("purchaseProduct", productId, payload, handle, gameObject);
		}
		
		public static void consume (string purchaseJSON, string handle, string gameObject)
		{
			purchaseUnityBridge.CallStatic ("consume", purchaseJSON, handle, gameObject);
		}

		/// <summary>
		/// 未消費アイテムリストを取得
		/// </summary>
		public static void queryInventory (string handle, string gameObject)
		{
			purchaseUnityBridge.CallStatic ("queryInventory", handle, gameObject);
		}

		/// <summary>
		/// 終了
		/// </summary>
		public static void dispose ()
		{
			// The class reference is kept after dispose, so calls made later still reach Java.
			purchaseUnityBridge.CallStatic ("dispose");
		}
	}
}
