/*
 * Singleton receiver for purchase requests. Purchase forwards the product id and payload with a
 * pinned callback's handle address and this GameObject's name. nativeCallback reads
 * "json@address", turns the JSON into TransactionAndroidRes and calls back. It frees the handle in
 * finally, so a parse failure or a null callback is only logged.
 */
using System;
using System.Runtime.InteropServices;
using UnityEngine;
using LitJson;
using Lorroren.Common;

namespace Lorroren.Purchase.Native.Android
{
	public class NativePurchaseReceiver : SingletonGameObjectComponent<NativePurchaseReceiver>, ISingletonGameObjectComponent
	{	
		public GameObject GetSingletonParent ()
		{
			return LorrorenRootObject.Instance ().gameObject;
		}
		
		public bool IsPersistentSingleton {
			get {
				return true;
			}
		}
		
		public void Purchase (string productId, string payload, Action<TransactionAndroidRes> callback)
		{
			NativePurchaseInterface.purchaseProduct (productId, payload, GCHandle.ToIntPtr (GCHandle.Alloc (callback)).ToString (), this.gameObject.name);
		}

		private void nativeCallback (string message)
		{
			PurchaseLogger.LogFormat ("[Purchase] received, message={0}", message);
			try {
				var paramArray = message.Split ('@');
				// Messages without exactly one '@' are ignored. Any exception from converting the
				// address is caught by the outer handler.
				if (paramArray.Length != 2) {
					return;
				}

				var ptr = new IntPtr (Convert.ToInt64 (paramArray [1]));
				var handle = GCHandle.FromIntPtr (ptr);
				var callback = handle.Target as Action<TransactionAndroidRes>;
				try {
					var Res = JsonMapper.ToObject<TransactionAndroidRes> (paramArray [0]);
					callback (Res);
				} catch (Exception ex) {
					PurchaseLogger.LogException (ex);
				} finally {
					if (handle.IsAllocated) {
						handle.Free ();
					}
				}
			} catch (Exception ex) {
				PurchaseLogger.LogException (ex);
			}
		}
	}
}
