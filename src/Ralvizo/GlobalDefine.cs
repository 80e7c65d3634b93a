using UnityEngine;

namespace Ralvizo
{
    /// <summary>
    /// アプリケーション全体で使用されるDefineを定義します。
    /// </summary>
    public static class GlobalDefine
    {
        #region 外部に公開している変数

        /// <summary>
        /// シーン一覧
        /// </summary>
        public enum SceneNames
        {
            Login,
            HomeScene,
            BattleScene,
            CompoundScene,
            OptionScene,
            StageCreateScene,
            SoloPlayScene,
            QuestBoardScene,
            BuddySelectScene,
            SetSelectScene,
        }

        /// <summary>
        /// 取り出し用KEY
        /// </summary>
        public enum DataStoreKeys
        {
            SelectedQuestForBattle = 0, // 選択したクエスト
        }
        #endregion

        #region ゲーム内定数

        /// <summary>
        /// ゲームサーバのドメイン名
        /// </summary>
        public const string GameServerDomain = "prod.game-server.example";

        /// <summary>
        /// Photonサーバのドメイン名
        /// </summary>
        public const string PhotonServerDomain = "photon-master.game-server.example";

        /// <summary>
        /// Photon接続に使うアプリ名
        /// </summary>
        public const string PhotonAppId = "YOUR_PHOTON_APP_ID";

        /// <summary>
        /// リソースサーバのドメイン
        /// </summary>
        public const string ResourceServerDomain = "prod-cdn.game-server.example";

        /// <summary>
        /// 審査サーバのドメイン
        /// </summary>
        public const string ReviewGameServerDomain = "review.game-server.example";

        /// <summary>
        /// 審査リソースサーバドメイン
        /// </summary>
        public const string ReviewResourceServerDomain = "review-cdn-origin.game-server.example";

        /// <summary>
        /// URLスキーム
        /// </summary>
        public const string ApiUrlScheme = "https://";

        /// <summary>
        /// WebビューのURLスキーム
        /// </summary>
        public const string WebUrlScheme = "https://";

        /// <summary>
        /// お問い合わせメールアドレス
        /// </summary>
        public const string SupportMailAddress = "xxxxx";

        /// <summary>
        /// 公式URL
        /// </summary>
        public const string AppPublicSiteURL = "xxxxx";

        /// <summary>
        /// App Storeのストア
        /// </summary>
        public static string AppleStoreURL = "xxxxx";

        /// <summary>
        /// Google Playのストア
        /// </summary>
        public static string GooglePlayURL = "xxxxx";

        /// <summary>
        /// リソースサーバURL
        /// </summary>
        public static string ResourceServerUrl { get { return ApiUrlScheme + GetResourceServerDomain() + "/resources"; } }

        /// <summary>
        /// ログインURL
        /// </summary>
        public static string APIURL_LOGIN { get { return GlobalDefine.GetApiUrl("/api/login/register"); } }

        /// <summary>
        /// ホストの選択URL
        /// </summary>
        public static string APIURL_HOST_SELECT { get { return GlobalDefine.GetApiUrl("/api/debug/hostgroups"); } }

        /// <summary>
        /// サンプル用
        /// </summary>
        public static string APIURL_SAMPLE { get { return GlobalDefine.GetApiUrl("/api/sample"); } }

        /// <summary>
        /// ソロプレイトップ
        /// </summary>
        public static string APIURL_SOLOPLAY_TOP { get { return GlobalDefine.GetApiUrl("/api/solo_play/"); } }

        /// <summary>
        /// トップ
        /// </summary>
        public static string APIURL_TOP { get { return GlobalDefine.GetApiUrl("/api/home_page/"); } }

        /// <summary>
        /// テストページ用URL
        /// </summary>
        public static string WEBURL_SAMPLE { get { return GlobalDefine.GetWebUrl("/web/sample"); } }

        /// <summary>
        /// バナーページ
        /// </summary>
        public static string WEBURL_BANNER { get { return GlobalDefine.GetWebUrl("/web/banner"); } }

        /// <summary>
        /// バナーページ(単体)
        /// </summary>
        public static string WEBURL_ONE_BANNER { get { return GlobalDefine.GetWebUrl("/web/banner/one_banner"); } }

        /// <summary>
        /// お知らせページ
        /// </summary>
        public static string WEBURL_INFORMATION { get { return GlobalDefine.GetWebUrl("/web/official_information/index"); } }

        /// <summary>
        /// デバッグビルドか
        /// </summary>
        /// <returns></returns>
        public static bool IsDebugBuild
        {
            get
            {
#if UNITY_EDITOR || DEBUG_BUILD
                return true;
#else
                return false;
#endif
            }
        }

        /// <summary>
        /// 審査モード
        /// </summary>
        public static bool IsReviewMode { get; set; }

        #endregion

        /// <summary>
        /// ゲームサーバのドメインを取得する
        /// </summary>
        /// <returns></returns>
        public static string GetGameServerDomain()
        {
            if (IsReviewMode)
            {
                return ReviewGameServerDomain;
            }
            else
            {
                return GameServerDomain;
            }
        }

        /// <summary>
        /// リソースサーバのドメインを取得する
        /// </summary>
        /// <returns></returns>
        public static string GetResourceServerDomain()
        {
            if (IsReviewMode)
            {
                return ReviewResourceServerDomain;
            }
            else
            {
                return ResourceServerDomain;
            }
        }

        /// <summary>
        /// API URL生成
        /// </summary>
        /// <param name="url"></param>
        /// <returns></returns>
        public static string GetApiUrl(string url)
        {
            return ApiUrlScheme + GlobalDefine.GetGameServerDomain() + url;
        }

        /// <summary>
        /// Web用の URL 生成
        /// </summary>
        /// <param name="url"></param>
        /// <returns></returns>
        public static string GetWebUrl(string url)
        {
            return WebUrlScheme + GlobalDefine.GetGameServerDomain() + url;
        }

        /// <summary>
        /// ストアURL取得
        /// </summary>
        /// <returns></returns>
        public static string GetStoreURL()
        {
            var storeURL = GlobalDefine.AppleStoreURL;
            if (Application.platform == RuntimePlatform.Android)
            {
                storeURL = GlobalDefine.GooglePlayURL;
            }
            return storeURL;
        }
    }
}
