/*
 * Gets the server time from /api/system_data and offers small helpers that compute times relative
 * to AppUtilty.Now or to a given start time. Only GetServerTime makes a request; the other methods
 * are pure calculations.
 */
using System;
using Lorroren.Http;

namespace Ralvizo
{
    public static partial class SystemDataService
    {
        /// <summary>
        /// サーバー上のシステム時刻を取得する
        /// </summary>
        /// <param name="callback">コールバック</param>
        public static void GetServerTime(Action<ServerTimeRes> callback)
        {
            AppMsgPackDataApi.Post<ServerTimeRes>(GET_SERVER_TIME, callback, null, AppErrorHandler.ErrorPopupMode.Auto, true);
        }

        /// <summary>
        /// 現在からn日加算した時間を取得する
        /// </summary>
        /// <param name="days">n日</param>
        /// <returns>算出した時間</returns>
        public static DateTime GetTimeByAgoDays(int days)
        {
            // Positive days move forward and negative days move backward: 3 gives three days after
            // now, and -3 gives three days before.
            return AppUtilty.Now.AddDays(days);
        }

        /// <summary>
        /// バトル開始時間（制限時間）から終了時間を取得
        /// </summary>
        /// <param name="limitTime">制限時間（秒）</param>
        /// <param name="startTime">開始時間</param>
        /// <returns>終了時間</returns>
        public static DateTime GetTimeBattleEndTimeByStartTime(int limitTime, DateTime startTime)
        {
            // limitTime is in seconds, so a start of 12:00:00 with limitTime 180 gives 12:03:00.
            return startTime.AddSeconds(limitTime);
        }

        /// <summary>
        /// 過去かどうかのチェック
        /// </summary>
        /// <returns></returns>
        public static bool isPast( DateTime time )
        {
            // The comparison is strict, so a time exactly equal to AppUtilty.Now is not past.
            return time < AppUtilty.Now;
        }
    }

    #region API HTTPリクエスト
    // サーバー時刻取得リクエスト
    public static partial class SystemDataService
    {
        private static readonly string BASE_URL = "/api/system_data";
        private static readonly string GET_SERVER_TIME = BASE_URL + "/get_server_time";
    }
    #endregion
}
