/*
 * On Start, zeroes the RectTransform offsets so the view's edges sit exactly on its anchors.
 */
using UnityEngine;

namespace Ralvizo
{
    public class EventInfoRootView : MonoBehaviour
    {

        public RectTransform MyRt;

        void Start()
        {
            MyRt.rect.Set(0f, 0f, 0f, 0f);
            MyRt.offsetMin = new Vector2(0f, 0f);
            MyRt.offsetMax = new Vector2(0f, 0f);
        }

        void Update()
        {
        }

    }
}
