// Stand-in for the NOAH ad/reward SDK (NoahUnity): an ad service that isn't here. Calls are logged
// and every callback answers FAILURE, so nothing is ever reported as rewarded or paid.
using System.Collections;
using UnityEngine;

namespace NoahUnity
{
    public class NoahPlugin
    {
        public delegate void ConnectCallback(Hashtable result);
        public delegate void CommitCallback(Hashtable result);
        public delegate void GUIDCallback(Hashtable result);
    }

    public class Noah
    {
        public enum ResultState
        {
            SUCCESS = 0,
            SUCCESS_SAME_GUID = 1,
            FAILURE = 2,
            APP = 3,
            EXCEED = 4,
            NG = 5
        }

        static readonly Noah instance = new Noah();

        public static Noah Instance { get { return instance; } }

        public static ResultState ConvertResultState(int result)
        {
            return System.Enum.IsDefined(typeof(ResultState), result) ? (ResultState)result : ResultState.FAILURE;
        }

        static Hashtable Failure(string call)
        {
            UnityEngine.Debug.Log("[Noah] " + call + ": no NOAH service here, FAILURE");
            return new Hashtable { { "result", ((int)ResultState.FAILURE).ToString() } };
        }

        public void Connect(string consumerKey, string secretKey, NoahPlugin.ConnectCallback callback)
        {
            var result = Failure("Connect");
            if (callback != null) callback(result);
        }

        public void Commit(string actionId, NoahPlugin.CommitCallback callback)
        {
            var result = Failure("Commit " + actionId);
            if (callback != null) callback(result);
        }

        public void SetGUID(string guid, NoahPlugin.GUIDCallback callback)
        {
            var result = Failure("SetGUID " + guid);
            if (callback != null) callback(result);
        }

        public void Suspend() { UnityEngine.Debug.Log("[Noah] Suspend"); }

        public void Resume() { UnityEngine.Debug.Log("[Noah] Resume"); }

        public void CloseBanner() { UnityEngine.Debug.Log("[Noah] CloseBanner"); }
    }

    public class NoahHandler : MonoBehaviour
    {
        public static string consumer_key = "";
        public static string secret_key = "";
        public static string action_id = "";

        // The handler object outlives scene loads so the SDK's messages keep reaching it.
        public virtual void Awake() { DontDestroyOnLoad(gameObject); }
        public virtual void OnDestroy() { }
        public virtual void On15minutes() { Received("On15minutes", ""); }
        public virtual void OnCommit(string arg) { Received("OnCommit", arg); }
        public virtual void OnConnect(string arg) { Received("OnConnect", arg); }
        public virtual void OnDelete(string arg) { Received("OnDelete", arg); }
        public virtual void OnGetPoint(string arg) { Received("OnGetPoint", arg); }
        public virtual void OnGUID(string arg) { Received("OnGUID", arg); }
        public virtual void OnPurchased(string arg) { Received("OnPurchased", arg); }
        public virtual void OnUsedPoint(string arg) { Received("OnUsedPoint", arg); }
        public virtual void OnBannerView(string arg) { Received("OnBannerView", arg); }
        public virtual void OnReview(string arg) { Received("OnReview", arg); }
        public virtual void OnRewardView(string arg) { Received("OnRewardView", arg); }
        public virtual void OnOffer(string arg) { Received("OnOffer", arg); }
        public virtual void OnShop(string arg) { Received("OnShop", arg); }
        public virtual void NoahBannerWallViewControllerDidFnish(string arg) { Received("NoahBannerWallViewControllerDidFnish", arg); }
        public virtual void NoahOfferViewControllerDidDisappear(string arg) { Received("NoahOfferViewControllerDidDisappear", arg); }

        static void Received(string callback, string arg)
        {
            UnityEngine.Debug.Log("[Noah] " + callback + " " + arg);
        }
    }
}
