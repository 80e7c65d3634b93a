/*
 * Singleton receiver that asks Java for unconsumed transactions. Only a pinned callback's handle
 * address and this GameObject's name are sent. The reply, in the form "json@address", is parsed
 * into TransactionAndroidRes and passed to that callback, and the handle is freed whether or not
 * parsing or the callback succeeds.
 */
using System;
using System.Runtime.InteropServices;
using UnityEngine;
using LitJson;
using Lorroren.Common;

namespace Lorroren.Purchase.Native.Android
{
	public class NativeQueryInventoryReceiver : SingletonGameObjectComponent<NativeQueryInventoryReceiver>, ISingletonGameObjectComponent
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
		
		public void QueryInventory (Action<TransactionAndroidRes> callback)
		{
			// The request carries no data of its own. The handle string is what lets the reply
			// find this callback.
			NativePurchaseInterface.queryInventory (GCHandle.ToIntPtr (GCHandle.Alloc (callback)).ToString (), this.gameObject.name);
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
