/*
 * Wraps the two app-version endpoints as static calls that post to the server through
 * AppMsgPackDataApi and report back through optional callbacks. GetAllAppVersionMst posts with no
 * request body. GetAppVersionMst first builds a request carrying the running app's version name
 * and an OS code for the current platform. Neither method returns a value, so results arrive only
 * through the callbacks.
 */
using System;
using Lorroren.NativeInterfaces;
using UnityEngine;

namespace Ralvizo
{
    /// <summary>
    /// アプリバージョン情報取得用インターフェース
    /// </summary>
    public static class AppVersionService
    {
        /// <summary>
        /// Both endpoint paths are this prefix plus a suffix, so changing it moves both calls.
        /// </summary>
        private static readonly string BASE_URL = "/api/app_version";
        private static readonly string GET_ALL_APP_VERSION_MST = BASE_URL + "/get_all_app_version_mst";
        private static readonly string GET_APP_VERSION_MST = BASE_URL + "/get_app_version_mst";
        
        /// <summary>
        /// アプリバージョン情報の全件取得を行います
        /// </summary>
        public static void GetAllAppVersionMst(Action<AppVersionMstListRes> callback = null, Action<AppResErrorContainer> errorCallback = null)
        {
            // The wrapper forwards to callback only when one is given, so the response is delivered
            // only when the caller supplies a callback.
            Action<AppVersionMstListRes> resCallback = (res) =>
            {
                callback?.Invoke(res);
            };
            Action<AppResErrorContainer> resError = (error) =>
            {
                errorCallback?.Invoke(error);
            };
            AppMsgPackDataApi.Post<AppVersionMstListRes>(GET_ALL_APP_VERSION_MST, resCallback, resError, AppErrorHandler.ErrorPopupMode.Auto, true);
        }
        
        
        /// <summary>
        /// アプリバージョン情報を取得します
        /// </summary>
        public static void GetAppVersionMst(Action<AppVersionMstRes> callback = null, Action<AppResErrorContainer> errorCallback = null)
        {
            // The request pairs the version name reported by the native plugin with an OS code, so
            // the server receives both the build and the platform it runs on.
            AppVersionMstReq req = new AppVersionMstReq();
            req.appVersion = NativeUtilitiesPluginInterface.GetVersionName();
            if (UnityEngine.Application.platform == RuntimePlatform.Android)
            {
                req.osType = CommonConst.OS_TYPE_ANDROID;
            }
            else if (UnityEngine.Application.platform == RuntimePlatform.IPhonePlayer)
            {
                req.osType = CommonConst.OS_TYPE_IPHONE;
            }
            else
            {
                // Any platform other than Android or iPhone, such as the Unity editor, falls
                // through to this code.
                req.osType = CommonConst.OS_TYPE_OTHER;
            }
            
            // The same wrapping as in GetAllAppVersionMst applies here, so both callbacks are
            // optional and invoked only when supplied.
            Action<AppVersionMstRes> resCallback = (res) =>
            {
                callback?.Invoke(res);
            };
            Action<AppResErrorContainer> resError = (error) =>
            {
                errorCallback?.Invoke(error);
            };

            // Unlike GetAllAppVersionMst, this call uses the overload that sends a request body
            // ahead of the callbacks.
            AppMsgPackDataApi.Post<AppVersionMstReq, AppVersionMstRes>(GET_APP_VERSION_MST, req, resCallback, resError, AppErrorHandler.ErrorPopupMode.Auto, true);
        }

    }
}
