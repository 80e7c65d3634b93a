/*
 * Scrolls one UI Text leftwards inside this object's RectTransform at speed units per second.
 * InitialMarquee must run before StartMarquee: it sets the text, keeps the viewport and places the
 * text at its right edge, and Update does nothing until a viewport exists and playing is on. Once
 * the text's x drops below minus its preferred width, it restarts from the right edge or stops.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Ralvizo
{
    /// <summary>
    /// 一行のテキストを右から左へ流す (マーキー).
    /// </summary>
    public class MarqueeUtility : MonoBehaviour
    {
        [SerializeField]
        private Text marqueeText;

        /// <summary>1 秒に流れる距離.</summary>
        [SerializeField]
        private float speed = 100f;

        private RectTransform viewport;
        private bool isPlaying;
        private bool isLoop;

        /// <summary>
        /// テキストを差し替え、右端から流し直す.
        /// </summary>
        public void InitialMarquee(string text)
        {
            marqueeText.text = text;
            // The cast throws when this object has no RectTransform; its rect width sets where the
            // text starts.
            viewport = (RectTransform)transform;
            resetPosition();
        }

        public void StartMarquee(bool loop)
        {
            isLoop = loop;
            isPlaying = true;
        }

        void Update()
        {
            if (!isPlaying || viewport == null)
            {
                return;
            }
            var rt = marqueeText.rectTransform;
            // With speed 100 and a 0.02 second frame, the text moves 2 units left.
            rt.anchoredPosition = new Vector2(rt.anchoredPosition.x - speed * Time.deltaTime, rt.anchoredPosition.y);
            // 左端から出きったら最初から.
            if (rt.anchoredPosition.x < -marqueeText.preferredWidth)
            {
                if (isLoop)
                {
                    resetPosition();
                }
                else
                {
                    isPlaying = false;
                }
            }
        }

        private void resetPosition()
        {
            var rt = marqueeText.rectTransform;
            rt.anchoredPosition = new Vector2(viewport.rect.width, rt.anchoredPosition.y);
        }
    }
}
