/*
 * Fetches three master tables used by the sound system. The caller's callback is passed straight
 * to AppMsgPackDataApi.Post, and no error handler is supplied. Two paths are built from BASE_URL,
 * while the unit master path sits under /api/unit instead.
 */
using System;
using Lorroren.Http;

namespace Ralvizo
{
    public static partial class SoundService
    {

        /// <summary>
        /// サウンドメインマスタを取得
        /// </summary>
        /// <param name="callback">コールバック</param>
        public static void GetSoundMainMst(Action<SoundMainMstRes> callback)
        {
            // callback is used directly as the success action, so it receives SoundMainMstRes as
            // is.
            AppMsgPackDataApi.Post<SoundMainMstRes>(GET_MAIN_MST, callback, null, AppErrorHandler.ErrorPopupMode.Auto, false);
        }

        /// <summary>
        /// サウンドバトルマスタを取得
        /// </summary>
        /// <param name="callback">コールバック</param>
        public static void GetSoundBattleMst(Action<SoundBattleMstRes> callback)
        {
            AppMsgPackDataApi.Post<SoundBattleMstRes>(GET_BATTLE_MST, callback, null, AppErrorHandler.ErrorPopupMode.Auto, false);
        }

        /// <summary>
        /// サウンド装飾用のユニットマスタを取得
        /// </summary>
        /// <param name="callback">コールバック</param>
        public static void GetUnitMst(Action<UnitMstRes> callback)
        {
            AppMsgPackDataApi.Post<UnitMstRes>(GET_UNIT_MST, callback, null, AppErrorHandler.ErrorPopupMode.Auto, false);
        }
    }

    #region API HTTPリクエスト
    // サウンドマスタ取得リクエスト
    public static partial class SoundService
    {
        private static readonly string BASE_URL = "/api/sound";
        private static readonly string GET_MAIN_MST = BASE_URL + "/get_sound_main_mst";
        private static readonly string GET_BATTLE_MST = BASE_URL + "/get_sound_battle_mst";
        /// <summary>
        /// This path is not derived from BASE_URL, so changing the sound prefix leaves it
        /// unchanged.
        /// </summary>
        private static readonly string GET_UNIT_MST = "/api/unit/get_unit_mst";
    }
    #endregion
}
