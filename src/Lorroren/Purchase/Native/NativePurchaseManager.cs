/*
 * Static entry points for purchases. Each request goes to the persistent singleton receiver for
 * that kind of reply, and the callback runs from that receiver's nativeCallback. Dispose goes
 * straight to the Java wrapper.
 */
using System;
using Lorroren.Purchase.Native.Android;
using Lorroren.Common;

namespace Lorroren.Purchase.Native
{
	public static class NativePurchaseManager
	{
		/// <summary>
		/// セットアップ開始
		/// </summary>
		public static void startSetup(System.Action<SetupRes> callback)
		{
			// The other requests depend on NativePurchaseInterface.startSetup having created the
			// Java class, because that is the only place it is created.
			SingletonGameObjectComponent<Lorroren.Purchase.Native.Android.NativeSetupReceiver>.Instance.StartSetup(callback);
		}
		
		/// <summary>
		/// パーチェース可能なプロダクト:本番アイテムリストを取得
		/// </summary>
		public static void GetProductList(string[] productIds, System.Action<ProductListRes> callback)
		{
			SingletonGameObjectComponent<Lorroren.Purchase.Native.Android.NativeProductListReceiver>.Instance.GetProductList(productIds, callback);
		}

		/// <summary>
		/// 購入
		/// </summary>
		public static void PurchaseProduct(string productId, string payload, System.Action<TransactionAndroidRes> callback)
		{
			// The payload is passed through unchanged along with the product id.
			SingletonGameObjectComponent<Lorroren.Purchase.Native.Android.NativePurchaseReceiver>.Instance.Purchase(productId, payload, callback);
		}

		/// <summary>
		/// Consume
		/// </summary>
		public static void Consume(TransactionAndroid transaction, System.Action<ConsumeRes> callback)
		{
			// The receiver serializes the transaction to JSON before it goes to Java.
			SingletonGameObjectComponent<Lorroren.Purchase.Native.Android.NativeConsumeReceiver>.Instance.Consume(transaction, callback);
		}

		/// <summary>
		/// 未消費トランザクションを問い合わせ
		/// </summary>
		public static void QueryInventory(System.Action<TransactionAndroidRes> callback)
		{
			SingletonGameObjectComponent<Lorroren.Purchase.Native.Android.NativeQueryInventoryReceiver>.Instance.QueryInventory(callback);
		}

		/// <summary>
		/// 閉じる
		/// </summary>
		public static void Dispose()
		{
			NativePurchaseInterface.dispose();
		}
	}
}
