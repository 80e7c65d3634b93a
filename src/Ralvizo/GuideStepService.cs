/*
 * Reads and updates the user's guide step through three posts. Setting a step returns the same
 * response type as reading it, so a caller can take the new step data from either call. The status
 * update is sent with no callbacks.
 */
using System;
using UnityEngine;

namespace Ralvizo
{
    public static class GuideStepService
    {
        private static readonly string BASE_URL = "/api/guide_step";
        private static readonly string SET_USER_GUIDE_STEP_DATA = BASE_URL + "/set_user_guide_step_data";
        private static readonly string GET_USER_GUIDE_STEP_DATA = BASE_URL + "/get_user_guide_step_data";
        private static readonly string UPDATE_GUIDE_STEP_STATUS = BASE_URL + "/update_guide_step_status";


        /// <summary>
        /// ガイドステップ更新
        /// </summary>
        public static void setUserGuideStepData(int stepId, Action<GetUserGuideStepDataRes> callback = null)
        {
            // Only the given step ID is sent. The callback defaults to null, and failures have no
            // caller-side handler.
            var req = new SetUserGuideStepDataReq();
            req.stepId = stepId;
            AppMsgPackDataApi.Post<SetUserGuideStepDataReq,GetUserGuideStepDataRes>(SET_USER_GUIDE_STEP_DATA, req, callback, null, AppErrorHandler.ErrorPopupMode.Auto, true);
        }

        /// <summary>
        /// ガイドステップ取得
        /// </summary>
        public static void getUserGuideStepData(Action<GetUserGuideStepDataRes> callback)
        {
            AppMsgPackDataApi.Post<GetUserGuideStepDataRes>(GET_USER_GUIDE_STEP_DATA, callback, null, AppErrorHandler.ErrorPopupMode.Auto, true);
        }
        
        /// <summary>
        /// ガイドの更新
        /// </summary>
        public static void updateGuideStepStatus(int status)
        {
            var req = new UpdateGuideStepStatusReq();
            req.status = status;
            // Both callbacks are null, so the caller learns nothing of the outcome.
            AppMsgPackDataApi.Post<UpdateGuideStepStatusReq,UpdateGuideStepStatusRes>(UPDATE_GUIDE_STEP_STATUS, req, null, null, AppErrorHandler.ErrorPopupMode.Auto, false);
        }
        
    }
}
