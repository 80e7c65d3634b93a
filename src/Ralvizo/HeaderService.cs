/*
 * Fetches header data from one endpoint with both callbacks optional. Both lambdas are always
 * built and check for null when run, so Post always receives non-null delegates and a missing
 * callback is simply skipped.
 */
using System;

namespace Ralvizo
{
    public static class HeaderService
    {
        static readonly string BASE_URL = "/api/header";

        static readonly string GET_HEADER_DATA = BASE_URL + "/get_header_data";

        /// <summary>
        /// ヘッダー情報
        /// </summary>
        public static void GetHeaderData(Action<HeaderDataSelectRes> callback = null, Action<AppResErrorContainer> errorCallback = null)
        {
            Action<HeaderDataSelectRes> succeeded = (HeaderDataSelectRes res) => {
                if(callback != null){
                    callback(res);
                }
            };
            Action<AppResErrorContainer> failed = (AppResErrorContainer error) => {
                if(errorCallback != null){
                    errorCallback(error);
                }
            };
            // cachable: true is passed here, while the guild calls leave that optional parameter
            // at its default.
            AppMsgPackDataApi.Post<HeaderDataSelectRes>(GET_HEADER_DATA, succeeded, failed, cachable: true);
        }
    }
}
