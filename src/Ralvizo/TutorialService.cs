/*
 * Talks to the tutorial endpoints under /api/tutorial and unwraps responses so callers get plain
 * values where possible. The step queries pass TutorialRes.step as an int, the reward check passes
 * TutorialRes.isReceived as a bool, and the update and receive calls pass the empty response
 * through. None of the calls sends a request body or supplies an error handler.
 */
using System;
using Lorroren.Http;

namespace Ralvizo
{
    public partial class TutorialService
    {
        /// <summary>
        /// チュートリアルステップ番号を取得
        /// </summary>
        /// <param name="onSuccess"></param>
        public static void GetUserStep(Action<int> onSuccess =null)
        {
            // onSuccess is optional; when it is null, the step value is discarded.
            Action<TutorialRes> responseSuccessAction = (TutorialRes res) =>
            {
                if (onSuccess != null)
                {
                    onSuccess(res.step);
                }
            };
            AppMsgPackDataApi.Post<TutorialRes>(GET_STEP, responseSuccessAction, null, AppErrorHandler.ErrorPopupMode.Auto, false);
        }

        /// <summary>
        /// 次のチュートリアルステップにする
        /// </summary>
        /// <param name="onSuccess"></param>
        public static void UpdateUserStep(Action<EmptyRes> onSuccess =null)
        {
            // Posts to the next_step path. The response is empty, so onSuccess only signals
            // completion.
            Action<EmptyRes> responseSuccessAction = (EmptyRes res) =>
            {
                if (onSuccess != null)
                {
                    onSuccess(res);
                }
            };
            AppMsgPackDataApi.Post<EmptyRes>(UPDATE_STEP, responseSuccessAction, null, AppErrorHandler.ErrorPopupMode.Auto, false);
        }

        /// <summary>
        /// チュートリアルの報酬を受け取ったかどうか
        /// </summary>
        /// <param name="onSuccess"></param>
        public static void IsReceivedReward(Action<bool> onSuccess =null)
        {
            // Reads the same TutorialRes type as the step queries but passes on only isReceived.
            Action<TutorialRes> responseSuccessAction = (TutorialRes res) =>
            {
                if (onSuccess != null)
                {
                    onSuccess(res.isReceived);
                }
            };
            AppMsgPackDataApi.Post<TutorialRes>(CHECK_RECEIVED_REWARD, responseSuccessAction, null, AppErrorHandler.ErrorPopupMode.Auto, false);
        }

        /// <summary>
        /// チュートリアルの報酬を受け取る
        /// </summary>
        /// <param name="onSuccess"></param>
        public static void ReceiveRewards(Action<EmptyRes> onSuccess)
        {
            // onSuccess is invoked without a null check, so unlike the other methods here, a
            // caller must pass a delegate or the success path throws NullReferenceException.
            Action<EmptyRes> responseSuccessAction = (EmptyRes res) =>
            {
                onSuccess(res);
            };
            AppMsgPackDataApi.Post<EmptyRes>(RECEIVE_REWARD, responseSuccessAction, null, AppErrorHandler.ErrorPopupMode.Auto, false);
        }

        /// <summary>
        /// チュートリアルステップ番号をUUIDで取得する
        /// 主にチュートリアル分岐用に用いる
        /// </summary>
        /// <param name="onSuccess"></param>
        public static void GetUserStepByUUID(Action<int> onSuccess = null)
        {
            // Has the same shape as GetUserStep and differs only in the endpoint path; onSuccess
            // gets res.step.
            Action<TutorialRes> responseSuccessAction = (res) =>
            {
                if (onSuccess != null)
                {
                    onSuccess(res.step);
                }
            };
            AppMsgPackDataApi.Post<TutorialRes>(GET_STEP_BY_UUID, responseSuccessAction, null, AppErrorHandler.ErrorPopupMode.Auto, false);
        }
    }
    #region API HTTPリクエスト
    // チュートリアル関連リクエスト
    public partial class TutorialService
    {
        /// <summary>
        /// UPDATE_STEP maps to next_step and CHECK_RECEIVED_REWARD maps to is_received, so the
        /// field names and the path suffixes differ.
        /// </summary>
        private static readonly string BASE_URL = "/api/tutorial";
        private static readonly string GET_STEP = BASE_URL + "/get_step";
        private static readonly string UPDATE_STEP = BASE_URL + "/next_step";
        private static readonly string CHECK_RECEIVED_REWARD = BASE_URL + "/is_received";
        private static readonly string RECEIVE_REWARD = BASE_URL + "/receive_reward";
        private static readonly string GET_STEP_BY_UUID = BASE_URL + "/get_step_by_uuid";
    }
    #endregion
}
