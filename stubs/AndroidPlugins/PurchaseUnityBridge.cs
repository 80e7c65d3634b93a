// Stand-in for the project's Java plugin jp.co.daldatra.android.lorroren.purchase.PurchaseUnityBridge
// (no store here): billing is unavailable, so setup fails, no product is listed, nothing is bought
// and the inventory is empty. Each answer goes to the receiver object as "json@handle".
using System.Runtime.CompilerServices;
using UnityEngine;

namespace AndroidPlugins
{
    static class PurchaseUnityBridge
    {
        const string Unavailable = "\"error\":\"billing unavailable\"";

#pragma warning disable CA2255 // the stand-in registers itself when the game's assembly loads
        [ModuleInitializer]
        internal static void Register()
        {
            AndroidJavaObject.RegisterStandIn("jp.co.daldatra.android.lorroren.purchase.PurchaseUnityBridge", Answer);
        }

        static object Answer(string method, object[] args)
        {
            Debug.Log("[PurchaseUnityBridge stand-in] " + method + ": billing unavailable");
            string json;
            switch (method)
            {
                case "startSetup": json = "{\"succeeded\":false," + Unavailable + "}"; break;
                case "getProductList": json = "{" + Unavailable + ",\"products\":[]}"; break;
                case "purchaseProduct": json = "{" + Unavailable + ",\"responseCode\":3,\"purchaseInfos\":[]}"; break;
                case "queryInventory": json = "{\"responseCode\":0,\"purchaseInfos\":[]}"; break;
                case "consume": json = "{" + Unavailable + "}"; break;
                default: return null;
            }
            var receiver = GameObject.Find((string)args[args.Length - 1]);
            if (receiver != null) receiver.SendMessage("nativeCallback", json + "@" + args[args.Length - 2]);
            return null;
        }
    }
}
