/*
 * Text helpers: localized messages looked up by "domain.code.kind" keys with newlines replaced and
 * optional format arguments, cutting text to a length with a suffix, and a relative "time ago"
 * label measured against AppUtilty.Now.
 */
using System;
using Lorroren.Localize;

namespace Ralvizo
{
    /// <summary>
    /// 表示文字列のユーティリティ
    /// </summary>
    public static class TextUtilty
    {
        public const string LF = "\n";

        /// <summary>
        /// コメント入力の最大文字数
        /// </summary>
        private const int DEFAULT_MAX_LENGTH = 279;

        /// <summary>
        /// メッセージ (domain と code で引く) 本文。args があれば埋め込む
        /// </summary>
        public static string GetMsg(string domain, string code, params object[] args)
        {
            return getMsg(domain, code, "msg", args);
        }

        public static string GetMsgTitle(string domain, string code)
        {
            return getMsg(domain, code, "title", null);
        }

        public static string GetMsgBody(string domain, string code)
        {
            return getMsg(domain, code, "body", null);
        }

        /// <summary>
        /// ボタンなどの名称
        /// </summary>
        public static string GetMsgName(string domain, string code)
        {
            return getMsg(domain, code, "name", null);
        }

        private static string getMsg(string domain, string code, string kind, object[] args)
        {
            // Domain "shop", code "err1" and kind "msg" form the key "shop.err1.msg".
            var msg = AppUtilty.ReplaceNewLine(T.Get().GetString(string.Format("{0}.{1}.{2}", domain, code, kind)));
            // Without arguments the text skips string.Format, so literal braces in it are returned
            // unchanged.
            return args == null || args.Length == 0 ? msg : string.Format(msg, args);
        }

        /// <summary>
        /// maxLength 文字を超えた分を切り、切った時は suffix を付ける
        /// </summary>
        public static string CutString(string text, int maxLength = DEFAULT_MAX_LENGTH, string suffix = null)
        {
            if (text == null || text.Length <= maxLength)
            {
                return text;
            }
            // A 300-character text with the default 279 keeps 279 characters and then the suffix,
            // so the result exceeds maxLength by the suffix length; a null suffix appends nothing.
            return text.Substring(0, maxLength) + suffix;
        }

        /// <summary>
        /// 現在時刻との差を「○分前」のように返す
        /// </summary>
        public static string TimeDiffToString(DateTime time)
        {
            // A time in the future gives a negative difference, which falls into the first branch.
            var diff = AppUtilty.Now - time;
            if (diff.TotalMinutes < 1)
            {
                return "1分以内";
            }
            if (diff.TotalHours < 1)
            {
                // The casts truncate: 59.9 minutes reads "59分前", and 90 minutes passes to the hour
                // branch as "1時間前".
                return string.Format("{0}分前", (int)diff.TotalMinutes);
            }
            if (diff.TotalDays < 1)
            {
                return string.Format("{0}時間前", (int)diff.TotalHours);
            }
            return string.Format("{0}日前", (int)diff.TotalDays);
        }
    }
}
