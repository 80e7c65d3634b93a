/*
 * Calls two event-info endpoints: one fetches event master data with no request body, and the
 * other posts an event master ID. Both wrap the caller's success callback and handle failure with
 * the same OK/Cancel error popup, whose OK action only logs.
 */
using System;
using ValbeTec;
using UnityEngine;

namespace Ralvizo
{
    /// <summary>
    /// イベント情報APIサービス
    /// </summary>
    public static class EventInfoService
    {
        /// <summary>
        /// Both endpoint paths extend this prefix.
        /// </summary>
        private static readonly string BASE_URL = "/api/event_info";
        private static readonly string GET_NEW_EVENT_INFO_MST = BASE_URL + "/get_new_event_info_mst";
        private static readonly string SET_EVENT_INFO_USER_DATA = BASE_URL + "/set_event_info_user_data";

        /// <summary>
        /// イベント情報マスタデータ取得
        /// </summary>
        public static void GetNewEventInfoMst(Action<NewEventInfoMstSelectRes> callback, Action<AppResErrorContainer> errorCallback)
        {
            Action<NewEventInfoMstSelectRes> success = (NewEventInfoMstSelectRes res) =>
            {
                // The success path forwards directly, so callback must be non-null.
                callback(res);
            };

            // Failures are answered with an OK/Cancel popup built from the error container.
            Action<AppResErrorContainer> error = (AppResErrorContainer errorContainer) =>
            {
                Action okAction;
                okAction = () =>
                {
                    ValbeTec.StaticUnityLoggerT<Debug>.Log("OK Action");
                };
                AppUtilty.ShowErrorPopupWithOkCancel(okAction, errorContainer);
            };
            AppMsgPackDataApi.Post<NewEventInfoMstSelectRes>(GET_NEW_EVENT_INFO_MST, success, error, AppErrorHandler.ErrorPopupMode.Auto, true);
        }
        
        /// <summary>
        /// イベント情報ユーザデータ取得
        /// </summary>
        public static void SetEventInfoUserData(int eventInfoMstId, Action<EventInfoUserDataSelectRes> callback, Action<AppResErrorContainer> errorCallback)
        {
            // The request holds only the event master ID, which is sent as given.
            EventInfoUserDataReq req = new EventInfoUserDataReq();
            req.eventInfoMstId = eventInfoMstId;

            Action<EventInfoUserDataSelectRes> success = (EventInfoUserDataSelectRes res) =>
            {
                callback(res);
            };

            Action<AppResErrorContainer> error = (AppResErrorContainer errorContainer) =>
            {
                Action okAction;
                okAction = () =>
                {
                    ValbeTec.StaticUnityLoggerT<Debug>.Log("OK Action");
                };
                // The popup handling matches GetNewEventInfoMst: pressing OK logs and does nothing
                // else.
                AppUtilty.ShowErrorPopupWithOkCancel(okAction, errorContainer);
            };
            // This overload sends req as the body, unlike the bodiless post in GetNewEventInfoMst.
            AppMsgPackDataApi.Post<EventInfoUserDataReq, EventInfoUserDataSelectRes>(SET_EVENT_INFO_USER_DATA, req, success, error, AppErrorHandler.ErrorPopupMode.Auto, true);
        }
    }
}
