/*
 * Shows an event info banner. On Start it zeroes the RectTransform offsets so the view's edges sit
 * on its anchors. SetUI assigns the banner sprite.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Ralvizo
{
    public class EventInfoPopupView : MonoBehaviour
    {

        public Image Banner;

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




        public void SetUI(EventInfoMstRecord record, Sprite banner)
        {
            Banner.sprite = banner;
        }

    }
}
