// Stand-in for the UniWebView plugin: a native web view is a device and none is shown here. The
// page it is given, and any script to run in it, is logged; with no page, no message ever comes
// back through OnReceivedMessage.
using System.Collections.Generic;
using UnityEngine;

public struct UniWebViewMessage
{
    public string path { get; private set; }
    public Dictionary<string, string> args { get; private set; }
}

public class UniWebView : MonoBehaviour
{
    public delegate void ReceivedMessageDelegate(UniWebView webView, UniWebViewMessage message);

    public event ReceivedMessageDelegate OnReceivedMessage;

    public string url;

    public void Load()
    {
        UnityEngine.Debug.Log("[UniWebView] load " + url);
    }

    public void Show()
    {
        UnityEngine.Debug.Log("[UniWebView] show " + url);
    }

    public void EvaluatingJavaScript(string javaScript)
    {
        UnityEngine.Debug.Log("[UniWebView] script " + javaScript);
    }
}
