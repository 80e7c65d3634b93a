// Stand-in for the push-notification SDK's listener (the push service is not part of this tree):
// it logs that it is listening; no token or notification ever arrives, so its events stay silent.
namespace Ralvizo
{
    using System;
    using UnityEngine;

    public class NotificationListener : MonoBehaviour
    {
        /// <summary>端末トークンを受け取った時.</summary>
        public event Action<string> onRegister = delegate { };

        /// <summary>内容のある通知を受け取った時.</summary>
        public event Action onReceiveNotifications = delegate { };

        /// <summary>内容の無い通知を受け取った時.</summary>
        public event Action onReceiveNullNotification = delegate { };

        void Start()
        {
            Debug.Log("[NotificationListener] listening (no push service in this build)");
        }
    }
}
