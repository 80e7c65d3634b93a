/*
 * Singleton component under the root object that sends consume requests to Java and routes each
 * reply to its caller. Consume pins the callback in a GCHandle and passes the handle's address as
 * a decimal string, with the transaction as JSON and this GameObject's name. nativeCallback
 * expects "json@address". It rebuilds the handle, parses ConsumeRes, invokes the callback and
 * frees the handle even if parsing or the callback throws.
 */
using System;
using System.Runtime.InteropServices;
using UnityEngine;
using LitJson;
using Lorroren.Common;

namespace Lorroren.Purchase.Native.Android
{
	public class NativeConsumeReceiver : SingletonGameObjectComponent<NativeConsumeReceiver>, ISingletonGameObjectComponent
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

		public void Consume (TransactionAndroid transaction, Action<ConsumeRes> callback)
		{
			NativePurchaseInterface.consume (JsonMapper.ToJson(transaction), GCHandle.ToIntPtr (GCHandle.Alloc (callback)).ToString (), this.gameObject.name);
		}
		
		private void nativeCallback (string message)
		{
			PurchaseLogger.LogFormat ("[Purchase] received, message={0}", message);
			try {
				var paramArray = message.Split ('@');
				// A message that splits into any number of parts other than two is dropped before
				// its handle is looked up.
				if (paramArray.Length != 2) {
					return;
				}

				var ptr = new IntPtr (Convert.ToInt64 (paramArray [1]));
				var handle = GCHandle.FromIntPtr (ptr);
				var callback = handle.Target as Action<ConsumeRes>;
				try {
					var consumeRes = JsonMapper.ToObject<ConsumeRes> (paramArray [0]);
					callback (consumeRes);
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
