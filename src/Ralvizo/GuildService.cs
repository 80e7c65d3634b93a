/*
 * Wraps each guild endpoint of the server API in a static method that takes plain arguments, a
 * success callback and an optional error callback. A method whose endpoint needs input first fills
 * a request object. It then wraps callback in a success lambda, and wraps errorCallback only when
 * one is given, otherwise leaving the failure delegate null. Finally it hands the path, request
 * and delegates to AppMsgPackDataApi.Post. The class keeps no mutable state; the only shared data
 * are the read-only paths built from BASE_URL, and since every method returns void, results reach
 * the caller only through the delegates.
 */
using System;

namespace Ralvizo
{
    /// <summary>
    /// Stateless static class: its methods may be called in any order and impose no call sequence
    /// of their own.
    /// </summary>
    public static class GuildService
    {
        /// <summary>
        /// Prefix for every guild path below. Static field initializers run in textual order, so
        /// this must stay declared above the paths. If it were declared after them it would still
        /// be null when they are built, and because concatenating null yields the other operand,
        /// GET_GUILD_JOIN_STATUS would become "/get_guild_join_status" instead of
        /// "/api/guild/get_guild_join_status".
        /// </summary>
        static readonly string BASE_URL = "/api/guild";

        /// <summary>
        /// Each path is built once at type initialization and used by exactly one method below; the
        /// part after BASE_URL is the route sent to the server.
        /// </summary>
        static readonly string GET_GUILD_JOIN_STATUS = BASE_URL + "/get_guild_join_status";
        static readonly string GET_MY_GUILD_DATA = BASE_URL + "/get_my_guild_data";
        static readonly string GET_GUILD_USER_DATA_LIST = BASE_URL + "/get_guild_user_data_list";
        static readonly string GET_GUILD_RECEIVED_JOIN_REQUEST_DATA_LIST = BASE_URL + "/get_guild_received_join_request_data_list";
        static readonly string GET_RECOMMEND_GUILD_DATA_LIST = BASE_URL + "/get_recommend_guild_data_list";
        static readonly string GET_PROGRESS_JOIN_REQUEST_DATA_LIST = BASE_URL + "/get_progress_join_request_data_list";
        static readonly string CREATE_GUILD_DATA = BASE_URL + "/create_guild_data";
        static readonly string RESIGN_GUILD = BASE_URL + "/resign_guild";
        static readonly string UPDATE_GUILD_DATA = BASE_URL + "/update_guild_data";
        static readonly string SEARCH_GUILD_DATA = BASE_URL + "/search_guild_data";
        static readonly string JOIN_GUILD = BASE_URL + "/join_guild";
        static readonly string SEND_GUILD_JOIN_REQUEST = BASE_URL + "/send_guild_join_request";
        static readonly string CANCEL_GUILD_JOIN_REQUEST = BASE_URL + "/cancel_guild_join_request";
        static readonly string REJECT_GUILD_JOIN_REQUEST = BASE_URL + "/reject_guild_join_request";
        static readonly string ACCEPT_GUILD_JOIN_REQUEST = BASE_URL + "/accept_guild_join_request";
        static readonly string BAN_GUILD_MEMBER = BASE_URL + "/ban_guild_member";
        static readonly string DELEGATE_ROLE_MASTER = BASE_URL + "/delegate_role_master";
        static readonly string APPINT_ROLE_SUB_MASTER = BASE_URL + "/appoint_role_sub_master";
        static readonly string DISMISSAL_ROLE_SUB_MASTER = BASE_URL + "/dismissal_role_sub_master";


        // ギルド加入情報取得
        public static void GetGuildJoinStatus(Action<GuildGetGuildJoinStatusRes> callback, Action<AppResErrorContainer> errorCallback = null)
        {
            // The wrapper invokes callback without a null check, so callback is required: a null
            // callback throws NullReferenceException when Post invokes the wrapper, not when this
            // method is called.
            Action<GuildGetGuildJoinStatusRes> succeeded = (GuildGetGuildJoinStatusRes res) => {
                callback(res);
            };
            // When errorCallback is null, failed stays null and Post receives null, so this method
            // adds no failure handling of its own, unlike HeaderService, which always builds a
            // failure lambda.
            Action<AppResErrorContainer> failed = null;
            if(errorCallback != null){
                failed = (AppResErrorContainer error) => {
                    errorCallback(error);
                };
            }

            // Response-only overload of Post: no request object is built, so only the path and the
            // two delegates are passed.
            AppMsgPackDataApi.Post<GuildGetGuildJoinStatusRes>(GET_GUILD_JOIN_STATUS, succeeded, failed);
        }

        // 自分のギルドマスタデータ取得
        public static void GetMyGuildData(Action<GuildGetMyGuildDataRes> callback, Action<AppResErrorContainer> errorCallback = null)
        {
            Action<GuildGetMyGuildDataRes> succeeded = (GuildGetMyGuildDataRes res) => {
                callback(res);
            };
            Action<AppResErrorContainer> failed = null;
            if(errorCallback != null){
                failed = (AppResErrorContainer error) => {
                    errorCallback(error);
                };
            }

            // Same flow as GetGuildJoinStatus; only the response type and path differ.
            AppMsgPackDataApi.Post<GuildGetMyGuildDataRes>(GET_MY_GUILD_DATA, succeeded, failed);
        }

        // ギルド所属ユーザー情報取得
        public static void GetGuildUserDataList(int guildDataId, Action<GuildGetGuildUserDataListRes> callback, Action<AppResErrorContainer> errorCallback = null)
        {
            // The id is copied into a fresh request object without any check, so zero, negative or
            // stale ids reach the server unchanged.
            GuildGetGuildUserDataListReq request = new GuildGetGuildUserDataListReq();
            request.guildDataId = guildDataId;

            Action<GuildGetGuildUserDataListRes> succeeded = (GuildGetGuildUserDataListRes res) => {
                callback(res);
            };
            Action<AppResErrorContainer> failed = null;
            if(errorCallback != null){
                failed = (AppResErrorContainer error) => {
                    errorCallback(error);
                };
            }

            // Two-type overload of Post sends the request object along with the path; its type
            // arguments are written out and must name this request and response pair.
            AppMsgPackDataApi.Post<GuildGetGuildUserDataListReq, GuildGetGuildUserDataListRes>(GET_GUILD_USER_DATA_LIST, request, succeeded, failed);
        }

        // ギルド 受け取った ギルド申請 取得
        public static void GetGuildReceivedJoinRequestDataList(int guildDataId, Action<GuildGetGuildReceivedRequestDataListRes> callback, Action<AppResErrorContainer> errorCallback = null)
        {
            GuildGetGuildReceivedRequestDataListReq request = new GuildGetGuildReceivedRequestDataListReq();
            // The guild is chosen by guildDataId alone; no paging or filter fields are set on the
            // request.
            request.guildDataId = guildDataId;

            Action<GuildGetGuildReceivedRequestDataListRes> succeeded = (GuildGetGuildReceivedRequestDataListRes res) => {
                callback(res);
            };
            Action<AppResErrorContainer> failed = null;
            if(errorCallback != null){
                failed = (AppResErrorContainer error) => {
                    errorCallback(error);
                };
            }

            AppMsgPackDataApi.Post<GuildGetGuildReceivedRequestDataListReq, GuildGetGuildReceivedRequestDataListRes>(GET_GUILD_RECEIVED_JOIN_REQUEST_DATA_LIST, request, succeeded, failed);
        }

        // おすすめギルド一覧取得
        public static void GetRecommendGuildDataList(Action<GuildGetRecommendGuildDataListRes> callback, Action<AppResErrorContainer> errorCallback = null)
        {
            Action<GuildGetRecommendGuildDataListRes> succeeded = (GuildGetRecommendGuildDataListRes res) => {
                callback(res);
            };
            Action<AppResErrorContainer> failed = null;
            if(errorCallback != null){
                failed = (AppResErrorContainer error) => {
                    errorCallback(error);
                };
            }

            // Takes nothing besides the delegates, so which guilds come back is not influenced by
            // any argument of this method.
            AppMsgPackDataApi.Post<GuildGetRecommendGuildDataListRes>(GET_RECOMMEND_GUILD_DATA_LIST, succeeded, failed);
        }

        // 自身が送ったギルドへの加入申請一覧取得
        public static void GetProgressJoinRequestDataList(Action<GuildGetProgressJoinRequestDataListRes> callback, Action<AppResErrorContainer> errorCallback = null)
        {
            Action<GuildGetProgressJoinRequestDataListRes> succeeded = (GuildGetProgressJoinRequestDataListRes res) => {
                callback(res);
            };
            Action<AppResErrorContainer> failed = null;
            if(errorCallback != null){
                failed = (AppResErrorContainer error) => {
                    errorCallback(error);
                };
            }

            // Posts without a request object, like GetRecommendGuildDataList.
            AppMsgPackDataApi.Post<GuildGetProgressJoinRequestDataListRes>(GET_PROGRESS_JOIN_REQUEST_DATA_LIST, succeeded, failed);
        }

        // ギルド作成
        public static void CreateGuildData(string guildName, string guildDescription, GuildCode.ApprovalType guildApprovalType, Action<GuildCreateGuildDataRes> callback, Action<AppResErrorContainer> errorCallback = null)
        {
            GuildCreateGuildDataReq request = new GuildCreateGuildDataReq();
            // Name and description are copied as given; null or empty strings are not rejected
            // here.
            request.guildName = guildName;
            request.guildDescription = guildDescription;
            // ApprovalType is sent as its underlying int because the request field is an int: an
            // enum member whose value is 1 goes over the wire as 1, so renumbering the enum
            // changes what the server receives.
            request.guildApprovalType = (int)guildApprovalType;

            Action<GuildCreateGuildDataRes> succeeded = (GuildCreateGuildDataRes res) => {
                callback(res);
            };
            Action<AppResErrorContainer> failed = null;
            if(errorCallback != null){
                failed = (AppResErrorContainer error) => {
                    errorCallback(error);
                };
            }

            AppMsgPackDataApi.Post<GuildCreateGuildDataReq, GuildCreateGuildDataRes>(CREATE_GUILD_DATA, request, succeeded, failed);
        }

        // ギルド脱退
        public static void ResignGuild(Action<GuildResignGuildRes> callback, Action<AppResErrorContainer> errorCallback = null)
        {
            Action<GuildResignGuildRes> succeeded = (GuildResignGuildRes res) => {
                callback(res);
            };
            Action<AppResErrorContainer> failed = null;
            if(errorCallback != null){
                failed = (AppResErrorContainer error) => {
                    errorCallback(error);
                };
            }

            // Resigning carries no guild or user id, only the path and delegates.
            AppMsgPackDataApi.Post<GuildResignGuildRes>(RESIGN_GUILD, succeeded, failed);
        }

        // ギルドデータ更新
        public static void UpdateGuildData(string guildName, string guildDescription, GuildCode.ApprovalType guildApprovalType, Action<GuildUpdateGuildDataRes> callback, Action<AppResErrorContainer> errorCallback = null)
        {
            // Update sends the same three fields as CreateGuildData and sets all three on every
            // call, so there is no way through this method to send only the field being changed.
            GuildUpdateGuildDataReq request = new GuildUpdateGuildDataReq();
            request.guildName = guildName;
            request.guildDescription = guildDescription;
            request.guildApprovalType = (int)guildApprovalType;

            Action<GuildUpdateGuildDataRes> succeeded = (GuildUpdateGuildDataRes res) => {
                callback(res);
            };
            Action<AppResErrorContainer> failed = null;
            if(errorCallback != null){
                failed = (AppResErrorContainer error) => {
                    errorCallback(error);
                };
            }

            AppMsgPackDataApi.Post<GuildUpdateGuildDataReq, GuildUpdateGuildDataRes>(UPDATE_GUILD_DATA, request, succeeded, failed);
        }

        // ギルド検索
        public static void SearchGuildData(string guildName, Action<GuildSearchGuildDataRes> callback, Action<AppResErrorContainer> errorCallback = null)
        {
            GuildSearchGuildDataReq request = new GuildSearchGuildDataReq();
            // The search term is the guild name exactly as passed; no trimming or empty-string
            // check happens here.
            request.guildName = guildName;

            Action<GuildSearchGuildDataRes> succeeded = (GuildSearchGuildDataRes res) => {
                callback(res);
            };
            Action<AppResErrorContainer> failed = null;
            if(errorCallback != null){
                failed = (AppResErrorContainer error) => {
                    errorCallback(error);
                };
            }

            AppMsgPackDataApi.Post<GuildSearchGuildDataReq, GuildSearchGuildDataRes>(SEARCH_GUILD_DATA, request, succeeded, failed);
        }

        // ギルド参加
        public static void JoinGuild(int guildDataId, Action<GuildJoinGuildRes> callback, Action<AppResErrorContainer> errorCallback = null)
        {
            // JoinGuild and SendGuildJoinRequest build the same shape of request from a
            // guildDataId and differ only in path and types, so choosing between them is the
            // caller's decision.
            GuildJoinGuildReq request = new GuildJoinGuildReq();
            request.guildDataId = guildDataId;

            Action<GuildJoinGuildRes> succeeded = (GuildJoinGuildRes res) => {
                callback(res);
            };
            Action<AppResErrorContainer> failed = null;
            if(errorCallback != null){
                failed = (AppResErrorContainer error) => {
                    errorCallback(error);
                };
            }

            // Both delegates pass through the same thin lambdas as in the other methods here, so a
            // caller that omits errorCallback gets no call of its own on failure.
            AppMsgPackDataApi.Post<GuildJoinGuildReq, GuildJoinGuildRes>(JOIN_GUILD, request, succeeded, failed);
        }

        // ギルド加入申請を送る
        public static void SendGuildJoinRequest(int guildDataId, Action<GuildSendGuildJoinRequestRes> callback, Action<AppResErrorContainer> errorCallback = null)
        {
            GuildSendGuildJoinRequestReq request = new GuildSendGuildJoinRequestReq();
            request.guildDataId = guildDataId;

            Action<GuildSendGuildJoinRequestRes> succeeded = (GuildSendGuildJoinRequestRes res) => {
                callback(res);
            };
            Action<AppResErrorContainer> failed = null;
            if(errorCallback != null){
                failed = (AppResErrorContainer error) => {
                    errorCallback(error);
                };
            }

            AppMsgPackDataApi.Post<GuildSendGuildJoinRequestReq, GuildSendGuildJoinRequestRes>(SEND_GUILD_JOIN_REQUEST, request, succeeded, failed);
        }

        // ギルド加入申請をキャンセルする
        public static void CancelGuildJoinRequest(int guildDataId, Action<GuildCancelGuildJoinRequestRes> callback, Action<AppResErrorContainer> errorCallback = null)
        {
            GuildCancelGuildJoinRequestReq request = new GuildCancelGuildJoinRequestReq();
            // Cancelling identifies the request by guildDataId, whereas AcceptGuildJoinRequest and
            // RejectGuildJoinRequest take guildJoinRequestDataId. Passing one kind of id where the
            // other is expected still compiles, since both are int, but it fills the other kind of
            // field.
            request.guildDataId = guildDataId;

            Action<GuildCancelGuildJoinRequestRes> succeeded = (GuildCancelGuildJoinRequestRes res) => {
                callback(res);
            };
            Action<AppResErrorContainer> failed = null;
            if(errorCallback != null){
                failed = (AppResErrorContainer error) => {
                    errorCallback(error);
                };
            }

            AppMsgPackDataApi.Post<GuildCancelGuildJoinRequestReq, GuildCancelGuildJoinRequestRes>(CANCEL_GUILD_JOIN_REQUEST, request, succeeded, failed);
        }

        // ギルド加入申請の承認
        public static void AcceptGuildJoinRequest(int guildJoinRequestDataId, Action<GuildAcceptGuildJoinRequestRes> callback, Action<AppResErrorContainer> errorCallback = null)
        {
            GuildAcceptGuildJoinRequestReq request = new GuildAcceptGuildJoinRequestReq();
            // The join request is named by its own id, not by guild or applicant.
            request.guildJoinRequestDataId = guildJoinRequestDataId;

            Action<GuildAcceptGuildJoinRequestRes> succeeded = (GuildAcceptGuildJoinRequestRes res) => {
                callback(res);
            };
            Action<AppResErrorContainer> failed = null;
            if(errorCallback != null){
                failed = (AppResErrorContainer error) => {
                    errorCallback(error);
                };
            }

            AppMsgPackDataApi.Post<GuildAcceptGuildJoinRequestReq, GuildAcceptGuildJoinRequestRes>(ACCEPT_GUILD_JOIN_REQUEST, request, succeeded, failed);
        }

        // ギルド加入申請の拒否
        public static void RejectGuildJoinRequest(int guildJoinRequestDataId, Action<GuildRejectGuildJoinRequestRes> callback, Action<AppResErrorContainer> errorCallback = null)
        {
            GuildRejectGuildJoinRequestReq request = new GuildRejectGuildJoinRequestReq();
            request.guildJoinRequestDataId = guildJoinRequestDataId;

            Action<GuildRejectGuildJoinRequestRes> succeeded = (GuildRejectGuildJoinRequestRes res) => {
                callback(res);
            };
            Action<AppResErrorContainer> failed = null;
            if(errorCallback != null){
                failed = (AppResErrorContainer error) => {
                    errorCallback(error);
                };
            }

            // Reject mirrors Accept: same request field, different path and types.
            AppMsgPackDataApi.Post<GuildRejectGuildJoinRequestReq, GuildRejectGuildJoinRequestRes>(REJECT_GUILD_JOIN_REQUEST, request, succeeded, failed);
        }

        // ギルドから追放
        public static void BanGuildMember(int banUserId, Action<GuildBanGuildMemberRes> callback, Action<AppResErrorContainer> errorCallback = null)
        {
            GuildBanGuildMemberReq request = new GuildBanGuildMemberReq();
            // The member to remove is given by user id alone; no guild id is sent.
            request.banUserId = banUserId;

            Action<GuildBanGuildMemberRes> succeeded = (GuildBanGuildMemberRes res) => {
                callback(res);
            };
            Action<AppResErrorContainer> failed = null;
            if(errorCallback != null){
                failed = (AppResErrorContainer error) => {
                    errorCallback(error);
                };
            }

            AppMsgPackDataApi.Post<GuildBanGuildMemberReq, GuildBanGuildMemberRes>(BAN_GUILD_MEMBER, request, succeeded, failed);
        }

        // マスター委譲
        public static void DelegateRoleMaster(int targetUserId, Action<GuildDelegateRoleMasterRes> callback, Action<AppResErrorContainer> errorCallback = null)
        {
            GuildDelegateRoleMasterReq request = new GuildDelegateRoleMasterReq();
            // DelegateRoleMaster, AppointRoleSubMaster and DismissalRoleSubMaster all send a
            // single targetUserId and differ only in path and types.
            request.targetUserId = targetUserId;

            Action<GuildDelegateRoleMasterRes> succeeded = (GuildDelegateRoleMasterRes res) => {
                callback(res);
            };
            Action<AppResErrorContainer> failed = null;
            if(errorCallback != null){
                failed = (AppResErrorContainer error) => {
                    errorCallback(error);
                };
            }

            // Only the target user id is sent; neither the guild nor the current master is part of
            // the request.
            AppMsgPackDataApi.Post<GuildDelegateRoleMasterReq, GuildDelegateRoleMasterRes>(DELEGATE_ROLE_MASTER, request, succeeded, failed);
        }

        // サブマスタ任命
        public static void AppointRoleSubMaster(int targetUserId, Action<GuildAppointRoleSubMasterRes> callback, Action<AppResErrorContainer> errorCallback = null)
        {
            GuildAppointRoleSubMasterReq request = new GuildAppointRoleSubMasterReq();
            request.targetUserId = targetUserId;

            Action<GuildAppointRoleSubMasterRes> succeeded = (GuildAppointRoleSubMasterRes res) => {
                callback(res);
            };
            Action<AppResErrorContainer> failed = null;
            if(errorCallback != null){
                failed = (AppResErrorContainer error) => {
                    errorCallback(error);
                };
            }

            AppMsgPackDataApi.Post<GuildAppointRoleSubMasterReq, GuildAppointRoleSubMasterRes>(APPINT_ROLE_SUB_MASTER, request, succeeded, failed);
        }

        // サブマスタ解任
        public static void DismissalRoleSubMaster(int targetUserId, Action<GuildDismissalRoleSubMasterRes> callback, Action<AppResErrorContainer> errorCallback = null)
        {
            GuildDismissalRoleSubMasterReq request = new GuildDismissalRoleSubMasterReq();
            request.targetUserId = targetUserId;

            Action<GuildDismissalRoleSubMasterRes> succeeded = (GuildDismissalRoleSubMasterRes res) => {
                callback(res);
            };
            Action<AppResErrorContainer> failed = null;
            if(errorCallback != null){
                failed = (AppResErrorContainer error) => {
                    errorCallback(error);
                };
            }

            AppMsgPackDataApi.Post<GuildDismissalRoleSubMasterReq, GuildDismissalRoleSubMasterRes>(DISMISSAL_ROLE_SUB_MASTER, request, succeeded, failed);
        }
    }
}
