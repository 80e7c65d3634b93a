// Stand-in for the project's Java plugin jp.co.daldatra.android.lorroren.nativeutilities.NativeUtil
// (no Android here): the app's version and package, a device that is not rooted and not a sub-account.
using System;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace AndroidPlugins
{
    static class NativeUtil
    {
#pragma warning disable CA2255 // the stand-in registers itself when the game's assembly loads
        [ModuleInitializer]
        internal static void Register()
        {
            AndroidJavaObject.RegisterStandIn("jp.co.daldatra.android.lorroren.nativeutilities.NativeUtil", Answer);
        }

        static object Answer(string method, object[] args)
        {
            switch (method)
            {
                case "getVersionName": return Application.version;
                case "getVersionCode": return 1;
                case "getApplicationPackageName": return Application.bundleIdentifier;
                case "isNetworkConnected": return Application.internetReachability != NetworkReachability.NotReachable;
                case "isSubAccount": return false;
                case "isRooted":
                    // Answers "0" (not rooted) to the named object, as the plugin does through UnitySendMessage.
                    var receiver = GameObject.Find((string)args[0]);
                    if (receiver != null) receiver.SendMessage((string)args[1], "0");
                    return null;
                default:
                    Debug.Log("[NativeUtil stand-in] " + method + " (no Android here)");
                    return null;
            }
        }
    }
}
