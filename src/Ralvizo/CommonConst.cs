/*
 * Holds shared constants for the app: common resource IDs, server-relative paths for legal, help,
 * contact and debug web pages, OS and app status codes, list and name limits, tutorial step
 * numbers and resource paths. Most values are static readonly fields set once when the class is
 * first used. ASSET_BUNDLE_URL_PREFIX and the two colosseum ID properties are worked out again on
 * every read: the first from GlobalDefine, the others from the loaded colosseum class records.
 */
namespace Ralvizo
{
    using Lorroren.Common;
    using Lorroren.ResourceManager;
    using UnityEngine;
    using System.Linq;

    /// <summary>
    /// Static readonly initializers run in the order they are written. LEGAL_BASE_URL must stay
    /// above the URLs built from it. If it moved below them, they would be built while it is still
    /// null, and string concatenation treats null as empty, so they would lose their prefix without
    /// any error.
    /// </summary>
    public static class CommonConst
    {
        /// <summary>　宝石完成ID　 </summary>
        public static readonly int COMMON_RESOURCE_MST_ID_DIA = 1;
        /// <summary>　ゴールド宝石完成ID　 </summary>
        public static readonly int COMMON_RESOURCE_MST_ID_GOLD = 2;
        /// <summary>　メダルリソース　 </summary>
        public static readonly int COMMON_RESOURCE_MST_ID_MEDAL = 3;
        /// <summary>　体力　普段使ってないやつ　 </summary>
        public static readonly int COMMON_RESOURCE_MST_ID_HEART = 4;

        /// <summary>利用規約</summary>
        public static readonly string LEGAL_BASE_URL = "/web/legal_document";
        /// <summary>
        /// These are paths relative to the server base; LEGAL_BASE_URL is the shared prefix.
        /// </summary>
        public static readonly string LEGAL_TERMS_URL = LEGAL_BASE_URL + "/get_terms_document";
        /// <summary>
        /// The shared prefix is joined with a per-OS suffix, so this gives
        /// "/web/legal_document/get_terms_document_android". The iOS field below follows the same
        /// pattern with "_ios".
        /// </summary>
        public static readonly string LEGAL_TERMS_ANDROID_URL = LEGAL_BASE_URL + "/get_terms_document_android";
        public static readonly string LEGAL_TERMS_IOS_URL = LEGAL_BASE_URL + "/get_terms_document_ios";

        /// <summary>プライバシーポリシー</summary>
        public static readonly string LEGAL_PRIVACY_POLICY_URL = LEGAL_BASE_URL + "/get_privacy_policy_document";

        /// <summary>アプリプライバシーポリシー</summary>
        public static readonly string LEGAL_APP_PRIVACY_POLICY_URL = LEGAL_BASE_URL + "/get_app_privacy_policy_document";

        /// <summary>特定商取引法に基づく表記</summary>
        public static readonly string LEGAL_TRADING_URL = LEGAL_BASE_URL + "/get_trading_document";
        /// <summary>
        /// This has no summary of its own but uses the same legal prefix, giving
        /// "/web/legal_document/get_payment_document".
        /// </summary>
        public static readonly string LEGAL_PAYMENT_URL = LEGAL_BASE_URL + "/get_payment_document";

        /// <summary>問い合わせ</summary>
        public static readonly string CONTACT_US_URL = "/web/contact_us";

        /// <summary>クレジット</summary>
        public static readonly string CREDIT_URL = "/web/credit";

        /// <summary>ライセンス</summary>
        public static readonly string LICENSE_URL = "/web/license";

        /// <summary>ガチャ出現率</summary>
        public static readonly string GACHA_EMERGENCE_PERCENTAGE_URL = "/web/gacha/get_emergence_percentage";

        /// <summary>ヘルプ</summary>
        public static readonly string HELP_URL = "/web/help_menu";

        /// <summary>デバッグ</summary>
        public static readonly string DEBUG_WEBVIEW_URL = "/web/debug/menu";

        /// <summary>　アンドロイド　 </summary>
        public static readonly int OS_TYPE_ANDROID = 2;
        /// <summary>　アイフォン　 </summary>
        public static readonly int OS_TYPE_IPHONE = 1;
        /// <summary>　その他　 </summary>
        public static readonly int OS_TYPE_OTHER = 3;

        /// <summary>アプリのオープン時ステータスの設定</summary>
        public static readonly int APP_STATUS_OPEN = 0;

        /// <summary>アプリのBeta時ステータスの設定</summary>
        public static readonly int APP_STATUS_REVIEW = 1;

        /// <summary>アプリのClose時ステータスの設定</summary>
        public static readonly int APP_STATUS_CLOSE = 2;

        /// <summary>CBT</summary>
        public static readonly int APP_BETAFLAG_CBT = 1;

        /// <summary>お知らせの最大数</summary>
        public static readonly int NOTICE_MAX_NUM = 100;

        /// <summary>フレンド承認依頼の最大数</summary>
        public static readonly int FRIEND_APPROVAL_REQUEST_MAX_NUM = 200;

        /// <summary>フレンド承認依頼の最大数</summary>
        public static readonly int FRIEND_APPROVAL_REQUEST_MAX_SHOW_NUM = 99;

        /// <summary>フレンドブラック最大数</summary>
        public static readonly int FRIEND_BLACK_MAX_NUM = 200;

        /// <summary> ジェネラルページ </summary>
        public static readonly string GENERAL_PAGE_PATH = "GeneralPage/";

        /// <summary>FRAME RATE</summary>
        public static readonly int FRAME_RATE = 30;

        /// <summary>TIME ZONE</summary>
        public static readonly string TIME_ZONE = "JST";

#region シーンタイトル

        /// <summary>
        /// ユーザーが登録可能なキャラ名・プレイヤー名の最大文字数
        /// </summary>
        public static readonly int PLAYER_NAME_MAX_TEXT = 10;
        
        /// <summary>
        /// ユーザーが登録可能なコメントの最大文字数
        /// </summary>
        public static readonly int PLAYER_COMMENT_MAX_TEXT = 15;

        /// <summary>
        /// チュートリアル中断ステップなのか？
        /// </summary>
        public static readonly int USER_GUIDE_STEP_START = 0;
        /// <summary>
        /// Steps increase in play order, from 0 at the start to 7 at the end of the tutorial.
        /// </summary>
        public static readonly int USER_GUIDE_STEP_BATTLE_TUTORIAL = 1;
        /// <summary>
        /// The step numbers are consecutive with no gaps. Adding a step in the middle would mean
        /// renumbering every step after it, and any code that compares steps by number would then
        /// see the new values.
        /// </summary>
        public static readonly int USER_GUIDE_STEP_GACHA = 2;
        public static readonly int USER_GUIDE_STEP_UNIT_EDIT = 3;
        public static readonly int USER_GUIDE_STEP_BATTLE = 4;
        public static readonly int USER_GUIDE_STEP_UNIT_MERGE = 5;
        public static readonly int USER_GUIDE_STEP_MISSION = 6;
        public static readonly int USER_GUIDE_STEP_BACK_TO_HOME = 7;//チュートリアル終了

#endregion

#region リソース

        /// <summary>アセットバンドルを取得するURLの先頭 (リソースサーバ)</summary>
        public static string ASSET_BUNDLE_URL_PREFIX { get { return GlobalDefine.ResourceServerUrl; } }

        /// <summary>ユニット3Dモデルのアセットバンドル名 ({0}: unitUniqueId)</summary>
        public static readonly string ASSETBUNDLE_UNITDESIGN_MODEL_PATH = "unitdesign/{0}";

        /// <summary>ユニットアイコン画像のディレクトリ</summary>
        public static readonly string UNIT_ICON_PATH = "unit/icon/";

        /// <summary>コロシアムクラスマスタの最小ID</summary>
        public static int COLOSSEUM_CLASS_MST_ID_MIN
        {
            // The value is not cached. Each read calls AppUtilty.GetData with a null argument and
            // scans the whole record set again. For example, records with IDs 3, 1 and 2 give 1.
            // If the set is empty, LINQ Min throws InvalidOperationException instead of returning
            // a default.
            get { return AppUtilty.GetData<ColosseumClassMstRecord>(null).Min(o => o.colosseumClassMstId); }
        }

        /// <summary>コロシアムクラスマスタの最大ID</summary>
        public static int COLOSSEUM_CLASS_MST_ID_MAX
        {
            // This works the same way as the minimum above and scans the records on every read, so
            // IDs 3, 1 and 2 give 3. An empty record set makes Max throw
            // InvalidOperationException.
            get { return AppUtilty.GetData<ColosseumClassMstRecord>(null).Max(o => o.colosseumClassMstId); }
        }

#endregion
    }
}
