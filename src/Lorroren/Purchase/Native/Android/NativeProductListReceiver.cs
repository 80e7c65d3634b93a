/*
 * Singleton receiver that requests product details from Java and hands the parsed ProductListRes
 * back to the caller. The callback is pinned in a GCHandle whose address travels as a string. The
 * reply must look like "json@address", so the address finds the right callback even when requests
 * overlap. The handle is freed in a finally block once the reply is handled.
 */
using System;
using System.Runtime.InteropServices;
using UnityEngine;
using LitJson;

namespace Lorroren.Purchase.Native.Android
{
	using Lorroren.Common;
	public class NativeProductListReceiver : 
		SingletonGameObjectComponent<NativeProductListReceiver>, 
		ISingletonGameObjectComponent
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
		
		public void GetProductList (string[] productIds, System.Action<ProductListRes> callback)
		{
			// Ids are joined with newlines, so ["a","b"] is sent as "a\nb". An id that contains a
			// newline would arrive as two ids.
			NativePurchaseInterface.getProductList (string.Join("\n", productIds), GCHandle.ToIntPtr(GCHandle.Alloc(callback)).ToString(), this.gameObject.name);
		}
		
		private void nativeCallback (string message)
		{
			PurchaseLogger.LogFormat ("[Purchase] received, message={0}", message);
			try {
				var paramArray = message.Split ('@');
				if (paramArray.Length != 2) {
					return;
				}
		
				var ptr = new IntPtr (Convert.ToInt64 (paramArray [1]));
				var handle = GCHandle.FromIntPtr (ptr);
				var callback = handle.Target as System.Action<ProductListRes>;
				try {
					var productListRes = JsonMapper.ToObject<ProductListRes> (paramArray [0]);
					callback (productListRes);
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
