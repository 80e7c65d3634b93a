// Stand-in for the Java plugin net.jalsato.atlas.unity.AtlasUnityPlugin (an analytics SDK that isn't
// here): calls are logged; it is never initialized and gives no device info.
using System.Runtime.CompilerServices;
using UnityEngine;

namespace AndroidPlugins
{
    static class AtlasUnityPlugin
    {
#pragma warning disable CA2255 // the stand-in registers itself when the game's assembly loads
        [ModuleInitializer]
        internal static void Register()
        {
            AndroidJavaObject.RegisterStandIn("net.jalsato.atlas.unity.AtlasUnityPlugin", (method, args) =>
            {
                Debug.Log("[AtlasUnityPlugin stand-in] " + method + " (" + args.Length + " arguments)");
                return method == "isInitialized" ? (object)false : null;
            });
        }
    }
}
