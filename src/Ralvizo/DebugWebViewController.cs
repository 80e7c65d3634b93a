/*
 * Opens a debug web page in a popup and lets that page call back into this component by method
 * name. OnClickDebugWebView instantiates the popup, puts the user id in the URL, and routes every
 * message whose path is "callback". resetTutorial clears the tutorial flag and starts resetHelp.
 * resetHelp makes sure the help master data is present locally, then deletes each help page's
 * first-view flag. localCacheList sends the persistent file list back to the page as JSON.
 */
using Lorroren.ResourceManager;
using LitJson;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

namespace Ralvizo {
    public class DebugWebViewController : MonoBehaviour {
        /// <summary>
        /// ポップアップ Inner プレハブ
        /// </summary>
        [SerializeField]
        private GameObject popupInner;

        /// <summary>
        /// ポップアップ WebView プレハブ
        /// </summary>
        [SerializeField]
        private GameObject popupWebView;

        /// <summary>
        /// Debug WebView をクリック
        /// </summary>
        public void OnClickDebugWebView() {
            GameObject goPopupPrefab = Resources.Load("Prefabs/Common/WebViewPopup") as GameObject;
            // The new instance replaces the serialized field. localCacheList later takes its
            // controller from this field, so this method must run first.
            this.popupWebView = Instantiate(goPopupPrefab);
            WebviewPopupController webCtr = this.popupWebView.GetComponent<WebviewPopupController>();
            webCtr.WebviewObject.OnReceivedMessage += (webView, message) => {
                if (message.path == "callback") {
                    message.args.ToList().ForEach((kv) => {
                        // Each argument key names a method that SendMessage invokes on this
                        // GameObject, with the argument's value passed to it.
                        this.SendMessage(kv.Key, kv.Value);
                    });
                }
            };
            webCtr.Show(GlobalDefine.GetApiUrl(CommonConst.DEBUG_WEBVIEW_URL + "?userId=" + AppUtilty.UserId));
        }
        /// <summary>
        /// ヘルプ設定リセット
        /// </summary>
        private IEnumerator resetHelp(string val) {
            Debug.LogWarningFormat("reset help");
            string localPath = Lorroren.Common.SingletonMonoBehaviour<LocalDBManager>.Instance.localCachePath(typeof(HelpMstRecord));
            if (!System.IO.File.Exists(localPath)) {
                // インストール直後 ローカルDB がない場合はダウンロードしておく。ローカルにないとDBがいじれないのでコピー
                var resourceConf = Lorroren.Common.DefaultContainer.Resolve<Lorroren.ResourceManager.IResourceConfig>() as IAppExtensionResourceConfig;
                var serverPath = resourceConf.GetServerDBFilePath(typeof(HelpMstRecord), false);
                using (var loader = new Lorroren.ResourceManager.ByteLoader()) {
                    loader.Add(serverPath);
                    // Waits for the download to finish before the help records are read below.
                    yield return this.StartCoroutine(loader);
                }
            }
            HelpMstAccess helpAccess = new HelpMstAccess();
            var helpMst = helpAccess.GetHelpMstAll();
            if (helpMst != null) {
                helpMst.ToList().ForEach((mst) => {
                    // There is one key per help record, e.g. scene Home and page 2 give
                    // FirstTimeHelpView_Home_2. A null result skips the loop.
                    PlayerPrefs.DeleteKey(string.Format("FirstTimeHelpView_{0}_{1}", mst.sceneName, mst.pageName));
                });
            }
        }
        /// <summary>
        /// チュートリアルリセット
        /// </summary>
        private void resetTutorial(string val) {
            Debug.LogWarningFormat("reset tutorial");
            PlayerPrefs.DeleteKey("TutorialFinished");
            // Resetting the tutorial also clears every help page's first-view flag.
            this.StartCoroutine(resetHelp("1")); // ヘルプ解除
        }

        /// <summary>
        /// ressto ローカルキャッシュ一覧
        /// </summary>
        private void localCacheList() {
            Debug.LogWarning("local cache list");
            WebviewPopupController webCtr = this.popupWebView.GetComponent<WebviewPopupController>();
            var paths = Directory.GetFiles(Lorroren.FileManager.FileManager.PersistentDataPath);
            string jsonText = string.Empty;
            paths.ToList().ForEach((@file) => {
                if (jsonText.Length == 0) {
                    // The first file opens the array and later ones add a comma, e.g. files a and
                    // b give [{"path": "a"},{"path": "b"}].
                    jsonText += "[{\"path\": \"" + @file + "\"}";
                } else {
                    jsonText += ",{\"path\": \"" + @file + "\"}";
                }
            });
            jsonText += "]";
            // The JSON goes inside single quotes as the argument of the page's
            // reflectLocalCacheList function.
            webCtr.WebviewObject.EvaluatingJavaScript("reflectLocalCacheList('" + jsonText + "')");
        }
    }
}
