/*
 * Reports an operation-log ID to the server. On success it delivers the reply to the caller, and
 * on failure it shows an OK/Cancel error popup.
 */
using System;
using ValbeTec;
using UnityEngine;

namespace Ralvizo
{
    /// <summary>
    /// 操作ログAPIサービス
    /// </summary>
    public static class CommonHistoryLogService
    {
        private static readonly string BASE_URL = "/api/common_history_log";
        private static readonly string SYNC_COMMON_HISTORY_LOG = BASE_URL + "/sync_common_history_log";


        /// <summary>
        /// 操作ログ完了通知
        /// </summary>
        public static void SyncCommonHistoryLog(int logId, Action<AppResBase> callback)
        {
            var req = new SyncCommonHistoryLogReq();
            // The given ID is sent unchanged as latestlogId.
            req.latestlogId = logId;

            Action<AppResBase> success;
            success = (AppResBase res) =>
            {
                // callback is invoked without a null check, so callers must pass one.
                callback(res);
            };

            Action<AppResErrorContainer> error;
            error = (AppResErrorContainer errorContainer) =>
            {
                Action okAction;
                // The OK choice only writes a log line, and the caller's callback is not invoked
                // on failure.
                okAction = () =>
                {
                    ValbeTec.StaticUnityLoggerT<Debug>.Log("OK Action");
                };
                AppUtilty.ShowErrorPopupWithOkCancel(okAction, errorContainer);
            };

            AppMsgPackDataApi.Post<SyncCommonHistoryLogReq, AppResBase>(SYNC_COMMON_HISTORY_LOG, req, success, error, AppErrorHandler.ErrorPopupMode.Auto, true);
        }
    }
}
