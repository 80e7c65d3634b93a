/*
 * Fetches maintenance information from three endpoints that all return MaintenanceDataRes and
 * follow the same pattern: wrap the callbacks, then post with no request body. Per its summary,
 * the battle variant checks for battle maintenance just before a battle. Because the response type
 * is shared, callers tell results apart by which method they called.
 */
using System;
using UnityEngine;

namespace Ralvizo
{
    /// <summary>
    /// 「/api/maintenance」のAPIアクセスを行うサービス
    /// </summary>
	public static class MaintenanceService
	{
        /// <summary>
        /// All three endpoint paths extend this prefix.
        /// </summary>
        private static readonly string BASE_URL = "/api/maintenance";
        private static readonly string GET_MAINTENANCE_FILE_DATA = BASE_URL + "/get_maintenance_file_data";
        private static readonly string GET_MAINTENANCE_MST_DATA = BASE_URL + "/get_maintenance_mst_data";
        private static readonly string GET_BATTLE_MAINTENANCE_MST_DATA = BASE_URL + "/get_battle_maintenance_mst_data";

        /// <summary>
        /// メンテナンスデータ取得
        /// </summary>
        public static void GetMaintenanceFileData(Action<MaintenanceDataRes> callback = null, Action<AppResErrorContainer> errorCallback = null)
        {
            // These wrappers forward straight to the passed callbacks; the error callback is
            // optional and is invoked only when supplied.
            Action<MaintenanceDataRes> resCallback = (res) =>
            {
                // callback is called directly, so passing null leads to a NullReferenceException
                // when a reply arrives. Only errorCallback may be left out.
                callback(res);
            };
            Action<AppResErrorContainer> resError = (error) =>
            {
                errorCallback?.Invoke(error);
            };
            AppMsgPackDataApi.Post<MaintenanceDataRes>(GET_MAINTENANCE_FILE_DATA, resCallback, resError, AppErrorHandler.ErrorPopupMode.Auto, true);
        }
        
        /// <summary>
        /// メンテナンスデータ取得
        /// </summary>
        public static void GetMaintenanceMstData(Action<MaintenanceDataRes> callback = null, Action<AppResErrorContainer> errorCallback = null)
        {
            // The wrapping matches GetMaintenanceFileData, and only the endpoint differs.
            Action<MaintenanceDataRes> resCallback = (res) =>
            {
                callback(res);
            };
            Action<AppResErrorContainer> resError = (error) =>
            {
                errorCallback?.Invoke(error);
            };
            AppMsgPackDataApi.Post<MaintenanceDataRes>(GET_MAINTENANCE_MST_DATA, resCallback, resError, AppErrorHandler.ErrorPopupMode.Auto, true);
        }
        
        /// <summary>
        /// バトル開始直前のバトルメンテナンス有無を取得
        /// </summary>
        public static void GetBattleMaintenanceMstData(Action<MaintenanceDataRes> callback = null, Action<AppResErrorContainer> errorCallback = null)
        {
            // The wrapping is the same again: callback must be supplied, and errorCallback may be
            // omitted.
            Action<MaintenanceDataRes> resCallback = (res) =>
            {
                callback(res);
            };
            Action<AppResErrorContainer> resError = (error) =>
            {
                errorCallback?.Invoke(error);
            };
            // This posts to the battle maintenance path, and the reply type matches the other two
            // methods.
            AppMsgPackDataApi.Post<MaintenanceDataRes>(GET_BATTLE_MAINTENANCE_MST_DATA, resCallback, resError, AppErrorHandler.ErrorPopupMode.Auto, true);
        }
	}
}
