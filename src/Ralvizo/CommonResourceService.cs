/*
 * Wraps the two common-resource endpoints as static calls: one sends no request body and expects
 * the list response, the other sends a resource id and expects a single record. Each method wraps
 * the caller's callbacks in lambdas and passes them to AppMsgPackDataApi.Post with the Auto popup
 * mode and a final true flag. Results reach the caller only through those callbacks, and nothing
 * is kept between calls except the fixed endpoint paths.
 */
using System;
using UnityEngine;

namespace Ralvizo
{
    /// <summary>
    /// 共通リソース情報取得用インターフェース
    /// </summary>
    public static class CommonResourceService
    {
        /// <summary>
        /// Both endpoint paths are built from this prefix, so changing it moves both calls.
        /// </summary>
        private static readonly string BASE_URL = "/api/common_resource";
        private static readonly string GET_ALL_COMMON_RESOURCE_MST = BASE_URL + "/get_all_common_resource_mst";
        private static readonly string GET_COMMON_RESOURCE_MST = BASE_URL + "/get_common_resource_mst";
        
        /// <summary>
        /// 共通リソース情報の全件取得を行います
        /// </summary>
        public static void GetAllCommonResourceMst(Action<CommonResourceMstListRes> callback = null, Action<AppResErrorContainer> errorCallback = null)
        {
            // Both callbacks are invoked directly by these wrappers, so callers must pass them.
            Action<CommonResourceMstListRes> resCallback = (res) =>
            {
                callback(res);
            };
            Action<AppResErrorContainer> resError = (error) =>
            {
                errorCallback(error);
            };
            // The single-type Post overload sends no request body, and the response is read as the
            // list type.
            AppMsgPackDataApi.Post<CommonResourceMstListRes>(GET_ALL_COMMON_RESOURCE_MST, resCallback, resError, AppErrorHandler.ErrorPopupMode.Auto, true);
        }
        
        /// <summary>
        /// 共通リソース情報を取得します
        /// </summary>
        public static void GetCommonResource(int resourceMstId, Action<CommonResourceMstRes> callback = null, Action<AppResErrorContainer> errorCallback = null)
        {
            // The request carries the resource id to look up.
            var req = new CommonResourceMstReq();
            req.resourceMstId = resourceMstId;
            
            Action<CommonResourceMstRes> resCallback = (res) =>
            {
                callback(res);
            };
            Action<AppResErrorContainer> resError = (error) =>
            {
                errorCallback(error);
            };

            // The two-type overload is used here so that the request object holding the id is sent
            // as the body.
            AppMsgPackDataApi.Post<CommonResourceMstReq, CommonResourceMstRes>(GET_COMMON_RESOURCE_MST, req, resCallback, resError, AppErrorHandler.ErrorPopupMode.Auto, true);
        }

    }
}
