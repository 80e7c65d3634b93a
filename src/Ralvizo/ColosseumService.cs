/*
 * Groups four calls to the colosseum endpoints, and each one posts with no request body and hands
 * the caller's callback straight to AppMsgPackDataApi. No method passes an error callback, so
 * callers hear only about success. The methods differ only in endpoint and response type.
 */
using System;
using UnityEngine;

namespace Ralvizo
{
    /// <summary>
    /// 初心者狩り撃破数ランキングAPIシービス
    /// </summary>
    public static class ColosseumService
    {
        /// <summary>
        /// All four endpoint paths extend this prefix.
        /// </summary>
        private static readonly string BASE_URL = "/api/colosseum";
        private static readonly string GET_COLOSSEUM_CLASS_MST = BASE_URL + "/get_colosseum_class_mst";
        private static readonly string GET_COLOSSEUM_CLASS_REWARD_MST = BASE_URL + "/get_colosseum_class_reward_mst";
        private static readonly string GET_COLOSSEUM_USER_DATA = BASE_URL + "/get_colosseum_user_data";
        private static readonly string GET_COLOSSEUM_USER_DATA_AFTER_BATTLE = BASE_URL + "/get_colosseum_user_data_after_battle";


        /// <summary>
        /// 初心者狩り撃破数ランキングのクラスマスタデータの取得を行います
        /// </summary>
        public static void GetColosseumClassMst(Action<ColosseumClassMstRes> callback)
        {
            // Null is passed in the error-callback position, so failures never reach the caller's
            // code here.
            AppMsgPackDataApi.Post<ColosseumClassMstRes>(GET_COLOSSEUM_CLASS_MST, callback, null, AppErrorHandler.ErrorPopupMode.Auto, true);
        }

        /// <summary>
        /// 初心者狩り撃破数ランキングのランキング報酬マスタデータの取得を行います
        /// </summary>
        public static void GetColosseumClassRewardMst(Action<ColosseumClassRewardMstRes> callback)
        {
            AppMsgPackDataApi.Post<ColosseumClassRewardMstRes>(GET_COLOSSEUM_CLASS_REWARD_MST, callback, null, AppErrorHandler.ErrorPopupMode.Auto, true);
        }

        /// <summary>
        /// 初心者狩り撃破数ランキングのユーザのランキングデータの取得を行います
        /// </summary>
        public static void GetColosseumUserData(Action<ColosseumUserDataRecordRes> callback)
        {
            AppMsgPackDataApi.Post<ColosseumUserDataRecordRes>(GET_COLOSSEUM_USER_DATA, callback, null, AppErrorHandler.ErrorPopupMode.Auto, true);
        }

        /// <summary>
        /// 初心者狩り撃破数ランキングのユーザのランキングデータの取得を行います(戦闘後)
        /// </summary>
        public static void GetColosseumUserDataAfterBattle(Action<ColosseumAfterBattleUserDataRes> callback)
        {
            // This variant posts to the after-battle path and returns a different response type,
            // ColosseumAfterBattleUserDataRes, so it cannot stand in for GetColosseumUserData.
            AppMsgPackDataApi.Post<ColosseumAfterBattleUserDataRes>(GET_COLOSSEUM_USER_DATA_AFTER_BATTLE, callback, null, AppErrorHandler.ErrorPopupMode.Auto, true);
        }
    }
}
