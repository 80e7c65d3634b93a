/*
 * Connects a purchase setup request to the native Android code and carries the reply back.
 * StartSetup pins the callback in a GCHandle and passes its address as a decimal string, along
 * with this GameObject's name. nativeCallback later receives "json@address", restores the
 * callback, turns the JSON into a SetupRes, calls the callback and frees the handle.
 */
using System;
using System.Runtime.InteropServices;

using Lorroren.Common;
using LitJson;
using UnityEngine;

namespace Lorroren.Purchase.Native.Android {
  public class NativeSetupReceiver : SingletonGameObjectComponent<NativeSetupReceiver>, ISingletonGameObjectComponent {
    public GameObject GetSingletonParent() {
      return LorrorenRootObject.Instance().gameObject;
    }

    public bool IsPersistentSingleton {
      get {
        return true;
      }
    }

    public void StartSetup(Action<SetupRes> callback) {
      // The handle keeps the delegate reachable while native code holds only its address, and it
      // stays allocated until nativeCallback frees it.
      NativePurchaseInterface.startSetup(GCHandle.ToIntPtr(GCHandle.Alloc(callback)).ToString(), gameObject.name);
    }

    private void nativeCallback(string message) {
      ValbeTec.StaticUnityLoggerT<PurchaseLogger>.LogFormat("[Purchase] received, message={0}", message);

      try {
        var values = message.Split('@');
        // A message that does not split into exactly two '@'-separated parts is dropped without
        // calling the callback.
        if (values.Length == 2) {
          var ptr = new IntPtr(Convert.ToInt64(values[1]));
          var gcHandle = GCHandle.FromIntPtr(ptr);
          var callback = gcHandle.Target as Action<SetupRes>;
          try {
            var res = JsonMapper.ToObject<SetupRes>(values[0]);
            callback(res);
          } catch (Exception e) {
            ValbeTec.StaticUnityLoggerT<PurchaseLogger>.LogException(e);
          } finally {
            if (gcHandle.IsAllocated) {
              gcHandle.Free();
            }
          }
        }
      } catch (Exception e) {
        ValbeTec.StaticUnityLoggerT<PurchaseLogger>.LogException(e);
      }
    }
  }
}
