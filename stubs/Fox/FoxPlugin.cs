// Stand-in for the F.O.X ad-measurement SDK: an analytics service that isn't here. What it is given
// is logged and nothing is sent.
using UnityEngine;

public static class FoxPlugin
{
    public static void sendConversion(string url, string buid)
    {
        UnityEngine.Debug.Log(string.Format("[FOX] sendConversion {0} {1}", url, buid));
    }

    public static void sendEvent(string eventName, string action, string orderId, int eventId)
    {
        UnityEngine.Debug.Log(string.Format("[FOX] sendEvent {0} {1} {2} {3}", eventName, action, orderId, eventId));
    }

    public static void sendLtv(int ltvId)
    {
        UnityEngine.Debug.Log("[FOX] sendLtv " + ltvId);
    }
}

public class FoxAnalyticsSession : MonoBehaviour
{
    void Start()
    {
        UnityEngine.Debug.Log("[FOX] session start");
    }
}
