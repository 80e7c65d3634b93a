/*
 * The Instance getter creates the receiving object on first access and keeps it across scene
 * loads. OnOpenUrl only records the room id and the auto-transition flag on PageSwitcher's shared
 * data; the page change itself is left to whatever reads that data.
 */
namespace Ralvizo
{
    using System;
    using Lorroren.Common;
    using UnityEngine;

    /// <summary>
    /// URLスキーム (例: ...://room?roomId=XXXX) の受け口。
    /// ネイティブ側からゲームオブジェクト "UrlScheme" の OnOpenUrl に URL が送られる
    /// </summary>
    public class UrlScheme : MonoBehaviour
    {
        private static UrlScheme instance;

        public static UrlScheme Instance
        {
            get
            {
                // A destroyed component compares equal to null in Unity, so a new object is
                // created in that case.
                if (instance == null)
                {
                    var go = new GameObject("UrlScheme");
                    DontDestroyOnLoad(go);
                    instance = go.AddComponent<UrlScheme>();
                }
                return instance;
            }
        }

        /// <summary>
        /// 受け取った URL の roomId を遷移先として登録する
        /// </summary>
        public void OnOpenUrl(string url)
        {
            Debug.LogFormat("UrlScheme: {0}", url);
            var roomId = getQueryValue(url, "roomId");
            // A missing or empty roomId leaves any earlier stored data unchanged.
            if (string.IsNullOrEmpty(roomId))
            {
                return;
            }
            var data = SingletonGameObjectComponent<PageSwitcher>.Instance.urlSchemeGolobalData;
            data.roomId = roomId;
            data.IsAutoTransition = true;
        }

        private static string getQueryValue(string url, string key)
        {
            var index = url.IndexOf('?');
            if (index < 0)
            {
                return null;
            }
            foreach (var pair in url.Substring(index + 1).Split('&'))
            {
                // The split is limited to two parts, so a value may contain '='; "roomId=a=b"
                // yields "a=b". The first matching key wins, compared case-sensitively and before
                // decoding.
                var kv = pair.Split(new[] { '=' }, 2);
                if (kv.Length == 2 && kv[0] == key)
                {
                    // Percent-escapes are decoded, "%20" becoming a space; a '+' stays a '+'.
                    return Uri.UnescapeDataString(kv[1]);
                }
            }
            return null;
        }
    }
}
