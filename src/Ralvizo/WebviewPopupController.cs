/*
 * Shows a web page in a popup: Show activates the object, then sets the URL, loads it and displays
 * it through a lazily found or added UniWebView.
 */
using UnityEngine;

namespace Ralvizo
{
    /// <summary>
    /// Webページをポップアップ内に表示する (Prefabs/Common/WebViewPopup).
    /// </summary>
    public class WebviewPopupController : MonoBehaviour
    {
        private UniWebView webView;

        /// <summary>
        /// 表示に使う UniWebView (無ければこのオブジェクトに付ける).
        /// </summary>
        public UniWebView WebviewObject
        {
            get
            {
                if (webView == null)
                {
                    webView = GetComponent<UniWebView>();
                }
                // A component is added only when none exists on this object, so repeated access
                // reuses one view.
                if (webView == null)
                {
                    webView = gameObject.AddComponent<UniWebView>();
                }
                return webView;
            }
        }

        public void Show(string url)
        {
            // The object is activated before the view is touched.
            gameObject.SetActive(true);
            WebviewObject.url = url;
            WebviewObject.Load();
            WebviewObject.Show();
        }
    }
}
