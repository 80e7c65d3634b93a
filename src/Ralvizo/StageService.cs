/*
 * Fetches four stage-related master tables, each by posting to a path under /api/stage and handing
 * the caller's callback directly to AppMsgPackDataApi.Post. None of the calls sends a request body
 * or supplies an error handler. All of them pass the same popup mode and a false final flag, so
 * the methods differ only in endpoint and response type.
 */
using System;
using Lorroren.Http;

namespace Ralvizo
{
    public static partial class StageService
    {

        /// <summary>
        /// ステージマスタを取得
        /// </summary>
        /// <param name="callback">コールバック</param>
        public static void GetStageMst(Action<StageMstRes> callback)
        {
            // The callback is the success action itself, so it receives StageMstRes with no
            // processing in between.
            AppMsgPackDataApi.Post<StageMstRes>(GET_STAGE_MST, callback, null, AppErrorHandler.ErrorPopupMode.Auto, false);
        }

        /// <summary>
        /// プライベートマッチステージマスタを取得
        /// </summary>
        /// <param name="callback">コールバック</param>
        public static void GetStagePrivateMatchMst(Action<StagePrivateMatchMstRes> callback)
        {
            AppMsgPackDataApi.Post<StagePrivateMatchMstRes>(GET_STAGE_PRIVATE_MATCH_MST, callback, null, AppErrorHandler.ErrorPopupMode.Auto, false);
        }

        /// <summary>
        /// プライベートマッチアベイラブルスケジュールマスタを取得
        /// </summary>
        /// <param name="callback">コールバック</param>
        public static void GetPrivateMatchScheduleMst(Action<PrivateMatchScheduleMstRes> callback)
        {
            AppMsgPackDataApi.Post<PrivateMatchScheduleMstRes>(GET_PRIVATE_MATCH_SCHEDULE_MST, callback, null, AppErrorHandler.ErrorPopupMode.Auto, false);
        }

        /// <summary>
        /// ステージトラップ攻撃優先順マスタを取得
        /// </summary>
        /// <param name="callback">コールバック</param>
        public static void GetStageTrapPriorityMst(Action<StageTrapPriorityMstRes> callback)
        {
            AppMsgPackDataApi.Post<StageTrapPriorityMstRes>(GET_STAGE_TRAP_PRIORITY_MST, callback, null, AppErrorHandler.ErrorPopupMode.Auto, false);
        }
    }

    #region API HTTPリクエスト
    // ステージマスタ取得リクエスト
    public static partial class StageService
    {
        /// <summary>
        /// Static initialisers run top to bottom within this declaration, so BASE_URL is set before
        /// the four paths concatenate it.
        /// </summary>
        private static readonly string BASE_URL = "/api/stage";
        private static readonly string GET_STAGE_MST = BASE_URL + "/get_stage_mst";
        private static readonly string GET_STAGE_PRIVATE_MATCH_MST = BASE_URL + "/get_stage_private_match_mst";
        private static readonly string GET_PRIVATE_MATCH_SCHEDULE_MST = BASE_URL + "/get_private_match_schedule_mst";
        private static readonly string GET_STAGE_TRAP_PRIORITY_MST = BASE_URL + "/get_stage_trap_priority_mst";
    }
    #endregion
}
