/*
 * Wraps the mission endpoints, most of them passing the caller's delegates straight to
 * AppMsgPackDataApi.Post. SetAlreadyReadMission instead supplies its own failure handler and
 * passes ErrorPopupMode.Manual. That handler copies the error list and, for each error with code
 * 2005, opens a popup whose OK button switches to the MyPage scene. Several calls, the reward call
 * included, set cachable: true, and some take no error callback and pass null.
 */
using System;
using System.Linq;
using Lorroren.Common;
using Lorroren.Http;
using Lorroren.Localize;

namespace Ralvizo
{
    public static class MissionService
    {
        static readonly string BASE_URL = "/api/mission";

        static readonly string GET_ALL_MISSION = BASE_URL + "/get_all_mission";
        static readonly string GET_DAILY_MISSION = BASE_URL + "/get_daily_mission";
        static readonly string GET_WEEKLY_MISSION = BASE_URL + "/get_weekly_mission";
        static readonly string GET_SPECIAL_MISSION = BASE_URL + "/get_special_mission";
        static readonly string RECEIVE_MISSION_REWARD = BASE_URL + "/receive_mission_reward";
        static readonly string SET_ALREADY_READ_MISSION = BASE_URL + "/set_already_read_mission";
        static readonly string GET_NEW_MISSION_AND_CLEARED_MISSION_COUNT = BASE_URL + "/get_new_mission_and_cleared_mission_count";
        static readonly string SET_USER_REVIEW_MISSION_DATA = BASE_URL + "/set_user_review_mission_data";

        /// <summary>
        /// 全てのミッションデータを取得する
        /// </summary>
        public static void GetAllMission(Action<GetAllMissionRes> callback, Action<AppResErrorContainer> errorCallback)
        {
            // Pass-through: errorCallback is a required parameter but may still be null, and it
            // goes to Post as given.
            AppMsgPackDataApi.Post<GetAllMissionRes>(GET_ALL_MISSION, callback, errorCallback);
        }

        /// <summary>
        /// デイリーミッションを取得する
        /// </summary>
        public static void GetDailyMission(Action<GetDailyMissionRes> callback, Action<AppResErrorContainer> errorCallback)
        {
            AppMsgPackDataApi.Post<GetDailyMissionRes>(GET_DAILY_MISSION, callback, errorCallback);
        }

        /// <summary>
        /// ウィークリーミッションを取得する
        /// </summary>
        public static void GetWeeklyMission(Action<GetWeeklyMissionRes> callback, Action<AppResErrorContainer> errorCallback)
        {
            AppMsgPackDataApi.Post<GetWeeklyMissionRes>(GET_WEEKLY_MISSION, callback, errorCallback);
        }

        /// <summary>
        /// スペシャルミッションを取得する
        /// </summary>
        public static void GetSpecialMission(Action<GetSpecialMissionRes> callback, Action<AppResErrorContainer> errorCallback)
        {
            AppMsgPackDataApi.Post<GetSpecialMissionRes>(GET_SPECIAL_MISSION, callback, errorCallback);
        }

        /// <summary>
        /// ミッション報酬を受け取る
        /// </summary>
        public static void ReceiveMissionReward(MissionMstRecord record, Action<ReceiveMissionRewardRes> callback, Action<AppResErrorContainer> errorCallback)
        {
            var request = new ReceiveMissionRewardReq();
            request.missionMstRecord = record;

            // The whole MissionMstRecord is sent rather than an id, so the caller must hold the
            // record itself.
            AppMsgPackDataApi.Post<ReceiveMissionRewardReq, ReceiveMissionRewardRes>(RECEIVE_MISSION_REWARD, request, callback, errorCallback, cachable: true);
        }

        /// <summary>
        /// ミッションを既読にする
        /// </summary>
        public static void SetAlreadyReadMission(MissionMstRecord record, Action<SetAlreadyReadMissionRes> callback)
        {
            var request = new SetAlreadyReadMissionReq();
            request.missionMstRecord = record;

            // This method has no errorCallback parameter, so failures are handled only here.
            Action<AppResErrorContainer> failed = (AppResErrorContainer err) => {
                // errors is copied into a List so List.ForEach can be used below; if errors were
                // null, ToList would throw ArgumentNullException inside the failure path.
                var Errs = err.errors.ToList();

                // レスポンスに成功 だがリクエストに失敗の場合はトップ遷移のみ
                Action<TelvonexResError> initEvent = (TelvonexResError e) => {
                    // Only errors whose code equals 2005 get a popup; every other code in the list
                    // passes through this lambda with no action.
                    if(e.code == 2005)
                    {
                        // ev is not run here; it is handed to the OK button below.
                        Action ev = () =>
                        {
                            // Target is the scene at CommonConst.GENERAL_PAGE_PATH + "MyPageScene"
                            // with the full-screen loading effect; the null argument is passed
                            // through as given.
                            PageSwitcher.Instance.SwitchPage(CommonConst.GENERAL_PAGE_PATH + "MyPageScene", "MyPage", null, LoadingWindow.LoadEffectType.FullScreenLoading);
                        };
                        // One popup is opened per matching error, so a list holding two 2005
                        // errors opens two popups, each with its own OK button bound to the same
                        // page switch.
                        AppErrorHandler.Instance.CreateAndOpenPopup(e, new AppErrorButton[]{AppErrorHandler.Instance.CreateButton(AppErrorHandler.PopupButtonStyle.OK, T.Get().GetString("了解"), ev)});
                    }
                };

                Errs.ForEach(initEvent);
            };
            // ErrorPopupMode.Manual is passed together with the custom failed handler; callback
            // goes to Post unwrapped.
            AppMsgPackDataApi.Post<SetAlreadyReadMissionReq, SetAlreadyReadMissionRes>(SET_ALREADY_READ_MISSION, request, callback, failed, AppErrorHandler.ErrorPopupMode.Manual);
        }

        /// <summary>
        /// 新規ミッション、及び達成ミッションの最新データを取得する
        /// </summary>
        public static void getNewMissionAndClearedMissionCount(Action<GetNewMissionAndClearedMissionCountRes> callback)
        {
            AppMsgPackDataApi.Post<GetNewMissionAndClearedMissionCountRes>(GET_NEW_MISSION_AND_CLEARED_MISSION_COUNT, callback, null, cachable: true);
        }

        /// <summary>
        /// レビューミッションのユーザーデータ更新
        /// </summary>
        public static void setUserReviewMissionData(Action<SetUserReviewMissionDataRes> callback)
        {
            AppMsgPackDataApi.Post<SetUserReviewMissionDataRes>(SET_USER_REVIEW_MISSION_DATA, callback, null, cachable: true);
        }
    }
}
