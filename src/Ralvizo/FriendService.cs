/*
 * Exposes the relationship (friend) endpoints as static methods that post to the server through
 * AppMsgPackDataApi and report through callbacks. Most methods are thin pass-throughs that hand
 * the caller's request, success and error delegates straight to the post call. Two methods build
 * their own request and success handler. SetRelationshipDataRequest opens a result or error popup
 * on a supplied PopupButton before calling back, and ClearViewFlags assembles a request from an ID
 * list and forwards only successful replies. The pass-number methods, whose summaries mark them as
 * steps two to four, are separate calls, so the caller decides their order.
 */
using System;
using Lorroren;
using ValbeTec;
using UnityEngine;

namespace Ralvizo
{
    /// <summary>
    /// フレンドAPIのサービスの具象クラス
    /// </summary>
    public static class FriendService
    {
        /// <summary>
        /// Each endpoint here is a full path under /api/relationship, not built from a shared
        /// prefix, so each one must be edited separately if the route moves.
        /// </summary>
        private static readonly string GET_RELATIONSHIP_DATA = "/api/relationship/get_relationship_data";
        private static readonly string GET_FRIEND_DATA_REQUEST_COUNT = "/api/relationship/get_friend_data_request_count";
        private static readonly string SET_RELATIONSHIP_DATA_REQUEST = "/api/relationship/set_relationship_data_request";
        private static readonly string SET_RELATIONSHIP_DATA_ACCEPT = "/api/relationship/set_relationship_data_accept";
        private static readonly string SET_RELATIONSHIP_DATA_ACCEPT_ALL = "/api/relationship/set_relationship_data_accept_all";
        private static readonly string SET_RELATIONSHIP_DATA_REJECT = "/api/relationship/set_relationship_data_reject";
        private static readonly string SET_RELATIONSHIP_DATA_REJECT_ALL = "/api/relationship/set_relationship_data_reject_all";
        private static readonly string SET_RELATIONSHIP_DATA_BLOCK = "/api/relationship/set_relationship_data_block";
        private static readonly string SEARCH_USER_DATA = "/api/relationship/search_user_data";
        private static readonly string GENERATE_PASS_NUMBER = "/api/relationship/generate_pass_number";
        private static readonly string INPUT_PASS_NUMBER = "/api/relationship/input_pass_number";
        private static readonly string ACCEPT_PASS_NUMBER = "/api/relationship/accept_pass_number";
        private static readonly string CLEAR_VIEW_FLAG = "/api/relationship/clear_view_flag";
        private static readonly string CLEAR_VIEW_FLAGS = "/api/relationship/clear_view_flags";
        private static readonly string RELATIONSHIP_CLEAR = "/api/relationship/relationship_clear";
        private static readonly string RELATIONSHIP_MAX = "/api/relationship/relationship_max";

        /// <summary>
        /// フレンド情報取得
        /// </summary>
        public static void GetRelationshipData(Action<RelationshipDataSelectRes> res, Action<AppResErrorContainer> error)
        {
            AppMsgPackDataApi.Post<RelationshipDataSelectRes>(GET_RELATIONSHIP_DATA, res, error, AppErrorHandler.ErrorPopupMode.Auto, true);
        }

        /// <summary>
        /// フレンド申請数の取得
        /// </summary>
        public static void GetFriendDataRequestNum(Action<FriendRequestDataCountSelectRes> res)
        {
            // GetFriendDataRequestNum takes no error delegate and passes null, so only successful
            // replies reach the caller.
            AppMsgPackDataApi.Post<FriendRequestDataCountSelectRes>(GET_FRIEND_DATA_REQUEST_COUNT, res, null, AppErrorHandler.ErrorPopupMode.Auto, true);
        }

        /// <summary>
        /// フレンド申請を行う
        /// ユーザ検索の結果からのフレンド申請の際はPopupButtonが存在しないので、手動でエラーハンドルを行う
        /// </summary>
        public static void SetRelationshipDataRequest(int userId, PopupButton popupButton, Action<RelationshipUpdateRes> callback = null, Action<AppResErrorContainer> error = null)
        {
            // Only the target user ID is set on the request.
            var req = new RelationshipUpdateReq();
            req.targetUserId = userId;
            Action<RelationshipUpdateRes> success;
            success = (RelationshipUpdateRes res) =>
            {
                // With no PopupButton, as in the search-result flow the summary describes, no
                // popup opens and handling is left to the callback.
                if(popupButton != null)
                {
                    //画面遷移やモーダル表示があったので、ユーザ検索の処理でもポップアップ表示をする
                    if (res.result)
                    {
                        // A true result opens the button's normal popup.
                        popupButton.PopupOpen();
                    }
                    else
                    {
                        // A false result shows the server's message in an error popup titled エラー
                        // with a single OK button.
                        popupButton.ErrorPopupOpen(res.message,
                                                         "エラー",
                                                         PopupError.EnumButtonPatern.OK,
                                                         null,
                                                         null);
                    }
                }
                
                // The callback runs after any popup has opened and runs for both true and false
                // results, so callers must check res.result themselves.
                if (callback != null)
                {
                    callback(res);
                }
            };

            // Failures go to error unchanged, without passing through the success wrapper above.
            // The final argument is false here and in SearchUserData, while the other calls pass
            // true.
            AppMsgPackDataApi.Post<RelationshipUpdateReq, RelationshipUpdateRes>(SET_RELATIONSHIP_DATA_REQUEST, req, success, error, AppErrorHandler.ErrorPopupMode.Auto, false);
        }

        /// <summary>
        /// フレンド申請の承認
        /// </summary>
        public static void SetRelationshipDataAccept(RelationshipUpdateReq req, Action<RelationshipUpdateRes> res, Action<AppResErrorContainer> error)
        {
            // Accept, reject and block all share RelationshipUpdateReq and RelationshipUpdateRes
            // and differ only in endpoint, so the caller fills req to choose the target.
            AppMsgPackDataApi.Post<RelationshipUpdateReq, RelationshipUpdateRes>(SET_RELATIONSHIP_DATA_ACCEPT, req, res, error, AppErrorHandler.ErrorPopupMode.Auto, true);
        }

        /// <summary>
        /// フレンド申請の全承認
        /// </summary>
        public static void SetRelationshipDataAcceptAll(Action<RelationshipUpdateRes> res, Action<AppResErrorContainer> error)
        {
            // Accept-all sends no request body, unlike the single-target accept above.
            AppMsgPackDataApi.Post<RelationshipUpdateRes>(SET_RELATIONSHIP_DATA_ACCEPT_ALL, res, error, AppErrorHandler.ErrorPopupMode.Auto, true);
        }

        /// <summary>
        /// フレンド申請の拒否
        /// </summary>
        public static void SetRelationshipDataReject(RelationshipUpdateReq req, Action<RelationshipUpdateRes> res, Action<AppResErrorContainer> error)
        {
            AppMsgPackDataApi.Post<RelationshipUpdateReq, RelationshipUpdateRes>(SET_RELATIONSHIP_DATA_REJECT, req, res, error, AppErrorHandler.ErrorPopupMode.Auto, true);
        }

        /// <summary>
        /// フレンド申請の全拒否
        /// </summary>
        public static void SetRelationshipDataRejectAll(Action<RelationshipUpdateRes> res, Action<AppResErrorContainer> error)
        {
            AppMsgPackDataApi.Post<RelationshipUpdateRes>(SET_RELATIONSHIP_DATA_REJECT_ALL, res, error, AppErrorHandler.ErrorPopupMode.Auto, true);
        }

        /// <summary>
        /// フレンドブロック
        /// </summary>
        public static void SetRelationshipDataBlock(RelationshipUpdateReq req, Action<RelationshipUpdateRes> res, Action<AppResErrorContainer> error)
        {
            AppMsgPackDataApi.Post<RelationshipUpdateReq, RelationshipUpdateRes>(SET_RELATIONSHIP_DATA_BLOCK, req, res, error, AppErrorHandler.ErrorPopupMode.Auto, true);
        }

        /// <summary>
        /// フレンド検索
        /// </summary>
        public static void SearchUserData(SearchUserDataSelectReq req, Action<SearchUserDataSelectRes> res, Action<AppResErrorContainer> error)
        {
            AppMsgPackDataApi.Post<SearchUserDataSelectReq, SearchUserDataSelectRes>(SEARCH_USER_DATA, req, res, error, AppErrorHandler.ErrorPopupMode.Auto, false);
        }

        /// <summary>
        /// パスナンバー2段階目
        /// </summary>
        public static void GeneratePassNumber(Action<FriendPassNumberGenerateRes> res, Action<AppResErrorContainer> error)
        {
            // GeneratePassNumber sends no body. The input and accept steps below both send a
            // FriendPassNumberInputReq but get different response types.
            AppMsgPackDataApi.Post<FriendPassNumberGenerateRes>(GENERATE_PASS_NUMBER, res, error, AppErrorHandler.ErrorPopupMode.Auto, true);
        }

        /// <summary>
        /// パスナンバー3段階目
        /// </summary>
        public static void InputPassNumber(FriendPassNumberInputReq req, Action<FriendPassNumberInputRes> res, Action<AppResErrorContainer> error)
        {
            AppMsgPackDataApi.Post<FriendPassNumberInputReq, FriendPassNumberInputRes>(INPUT_PASS_NUMBER, req, res, error, AppErrorHandler.ErrorPopupMode.Auto, true);
        }

        /// <summary>
        /// パスナンバー4段階目
        /// </summary>
        public static void AcceptPassNumber(FriendPassNumberInputReq req, Action<FriendPassNumberAcceptRes> res, Action<AppResErrorContainer> error)
        {
            // The accept step reuses the input step's request type, so one request shape serves
            // both steps.
            AppMsgPackDataApi.Post<FriendPassNumberInputReq, FriendPassNumberAcceptRes>(ACCEPT_PASS_NUMBER, req, res, error, AppErrorHandler.ErrorPopupMode.Auto, true);
        }

        /// <summary>
        /// 通知を受け取ったフレンド（受け取った申請）をクリアして、通知一覧に表示しない
        /// </summary>
        public static void ClearViewFlag(ClearViewFlagReq req, Action<ClearViewFlagRes> res, Action<AppResErrorContainer> error)
        {
            AppMsgPackDataApi.Post<ClearViewFlagReq, ClearViewFlagRes>(CLEAR_VIEW_FLAG, req, res, error, AppErrorHandler.ErrorPopupMode.Auto, true);
        }

        /// <summary>
        /// 指定されたリレーションシップデータIDリストの通知を受け取ったフレンド（受け取った申請）をクリアして、通知一覧に表示しない
        /// </summary>
        public static void ClearViewFlags(string relationship, int[] relationshipDataIdList, Action<RelationshipDataSelectRes>callback)
        {
            // The request pairs a relationship string with the IDs to clear, and both are stored
            // as given.
            var req = new ClearViewFlagByRelationshipDataIdsReq();
            req.relationship = relationship;
            req.relationshipDataIdList = relationshipDataIdList;

            Action<RelationshipDataSelectRes> success;
            success = (RelationshipDataSelectRes res) =>
            {
                // callback runs only on success and is invoked without a null check.
                callback(res);
            };
            Action<AppResErrorContainer> error;
            // Failures end here without reaching the caller, so on failure the callback never
            // fires.
            error = (AppResErrorContainer errorContainer) =>
            {
            };

            AppMsgPackDataApi.Post<ClearViewFlagByRelationshipDataIdsReq, RelationshipDataSelectRes>(CLEAR_VIEW_FLAGS, req, success, error, AppErrorHandler.ErrorPopupMode.Auto, true);
        }

        /// <summary>
        /// フレンドリレーション情報取得
        /// </summary>
        public static void RelationshipClear(Action<ClearViewFlagRes> res, Action<AppResErrorContainer> error = null)
        {
            // RelationshipClear and RelationshipMax both return ClearViewFlagRes and default error
            // to null, so either can be called with just a success delegate.
            AppMsgPackDataApi.Post<ClearViewFlagRes>(RELATIONSHIP_CLEAR, res, error, AppErrorHandler.ErrorPopupMode.Auto, true);
        }

        /// <summary>
        /// フレンドリレーションMAX情報取得
        /// </summary>
        public static void RelationshipMax(Action<ClearViewFlagRes> res, Action<AppResErrorContainer> error = null)
        {
            AppMsgPackDataApi.Post<ClearViewFlagRes>(RELATIONSHIP_MAX, res, error, AppErrorHandler.ErrorPopupMode.Auto, true);
        }
    }
}
