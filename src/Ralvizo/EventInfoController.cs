/*
 * Each call spawns a new event info root under CommonObject, resets its local position to zero and
 * its scale to one, and forwards the spawned root's OnComplete event to the optional caller
 * callback.
 */
using UnityEngine;

namespace Ralvizo
{
    public class EventInfoController : MonoBehaviour
    {

        public GameObject CommonObject;

        public GameObject EventInfoRoot;

        public void OnEventInfoButtonClicked(System.Action onComplete = null)
        {
            GameObject go = GameObject.Instantiate(EventInfoRoot);
            go.transform.SetParent(CommonObject.transform);
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;
            go.GetComponent<EventInfoRootController>().OnComplete += () =>
            {
                // The null check lets callers omit the callback. Each spawned instance keeps its
                // own subscription.
                if (onComplete != null)
                    onComplete();
            };
        }
    }
}
