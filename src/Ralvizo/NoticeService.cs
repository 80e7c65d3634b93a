/*
 * Fetches notice data in two ways. The full notice list passes both delegates straight through. A
 * single notice is fetched by id, and its failure path opens an OK/cancel error popup built from
 * the error.
 */
using System;
using UnityEngine;

namespace Ralvizo
{
    public static class NoticeService
    {
        static readonly string BASE_URL = "/api/notice";

        static readonly string GET_NOTICE_MST = BASE_URL + "/get_notice_mst";
        static readonly string GET_NOTICE_MST_BY_ID = BASE_URL + "/get_notice_mst_by_id";

        /// <summary>
        /// お知らせ情報
        /// </summary>
        public static void GetNoticeMst(Action<NewNoticeMstSelectRes> callback, Action<AppResErrorContainer> errorCallback)
        {
            AppMsgPackDataApi.Post<NewNoticeMstSelectRes>(GET_NOTICE_MST, callback, errorCallback, cachable: true);
        }


        public static void GetNoticeMstByNoticeMstId(int noticeMstId, Action<GetNoticeMstByIdRes> callback, Action<AppResErrorContainer> errorCallback)
        {
            var request = new GetNoticeMstByIdReq();
            request.noticeMstId = noticeMstId;

            // The wrapper calls callback without a null check, so callback must be non-null.
            Action<GetNoticeMstByIdRes> succeeded = (GetNoticeMstByIdRes res) => {
                callback(res);
            };

            Action<AppResErrorContainer> failed = (AppResErrorContainer error) => {
                Action okAction = () => {
                    // The OK action only writes a log line; no navigation or retry follows it.
                    ValbeTec.StaticUnityLoggerT<Debug>.Log("OK Action");
                };
                AppUtilty.ShowErrorPopupWithOkCancel(okAction, error);
            };

            // Both notice calls pass cachable: true.
            AppMsgPackDataApi.Post<GetNoticeMstByIdReq, GetNoticeMstByIdRes>(GET_NOTICE_MST_BY_ID, request, succeeded, failed, cachable: true);
        }
    }
}
