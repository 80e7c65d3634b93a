/*
 * Maps each battle, battle-result, battle master, unit master and debug request onto a fixed
 * server path and passes it to AppMsgPackDataApi.Post with the caller's callback. Results reach
 * the caller only through those callbacks, and the class keeps no state besides its constant
 * paths. Most methods forward their arguments unchanged. A few build the request object from plain
 * values first. The result-create methods also stamp a checksum from BattleResultLogic onto the
 * request before posting it. Nothing here enforces an order between calls; any sequencing between
 * endpoints is left to the callers.
 */
using System.Collections.Generic;
using System.Linq;

namespace Ralvizo
{
    public static class BattleService
    {
        /// <summary>
        /// Static field initializers run in textual order, so this base must stay above every field
        /// that concatenates it. If it were moved below them, those fields would be built while it
        /// is still null, and string concatenation would leave only the bare suffix, such as
        /// "/get_battle_mst".
        /// </summary>
        private static readonly string BASE_URL = "/api/battle";
        /// <summary>
        /// Only IS_BATTLE_CLOSE is built from this maintenance base; every other battle path uses
        /// BASE_URL.
        /// </summary>
        private static readonly string BASE_MAINTENANCE_URL = "/api/battle_maintenance";

        /// <summary>
        /// Each path below is computed once, when the type is initialized, and never reassigned, so
        /// a path change takes effect only at the next start.
        /// </summary>
        private static readonly string GET_BATTLE_MST = BASE_URL + "/get_battle_mst";
        private static readonly string GET_BATTLE_SOLO_MST = BASE_URL + "/get_battle_solo_mst";
        private static readonly string GET_BATTLE_DATA = BASE_URL + "/get_battle_data";
        private static readonly string GET_LAST_MULTI_BATTLE_DATA = BASE_URL + "/get_last_multi_battle_data";
        private static readonly string GET_BATTLE_COMMON_MST = BASE_URL + "/get_battle_common_mst";
        private static readonly string GET_BATTLE_TUTORIAL_MST = BASE_URL + "/get_battle_tutorial_mst";
        private static readonly string GET_BATTLE_USER_DATA = BASE_URL + "/get_battle_user_data";
        private static readonly string GET_BATTLE_USER_UNIT_DATA = BASE_URL + "/get_battle_user_unit_data";
        private static readonly string UPDATE_BATTLE_STATUS = BASE_URL + "/update_battle_status";
        private static readonly string CREATE_BATTLE_DATA = BASE_URL + "/create_battle_data";
        private static readonly string CREATE_BATTLE_DATA_DEBUG = BASE_URL + "/create_battle_data_debug";
        private static readonly string GET_BATTLE_CPU_MOVE_PATTERN_MST = BASE_URL + "/get_battle_cpu_move_pattern_mst";
        private static readonly string GET_BATTLE_CPU_MOVE_PATTERN_DETAIL_MST = BASE_URL + "/get_battle_cpu_move_pattern_detail_mst";
        private static readonly string CREATE_BATTLE_PHOTON_RTT_STATS_DATA = BASE_URL + "/create_battle_photon_rtt_stats_data";
        private static readonly string GET_BATTLE_RESULT_TEAM_DATA = BASE_URL + "/get_battle_result_team_data";
        private static readonly string GET_BATTLE_RESULT_USER_DATA = BASE_URL + "/get_battle_result_user_data";
        private static readonly string GET_BATTLE_RESULT_USER_DETAIL_DATA = BASE_URL + "/get_battle_result_user_detail_data";
        private static readonly string GET_BATTLE_RESULT_REWARD_ITEM_DATA = BASE_URL + "/get_battle_result_reward_item_data";
        private static readonly string GET_BATTLE_RESULT_REWARD_ITEM_EX_DATA = BASE_URL + "/get_battle_result_reward_item_ex_data";
        private static readonly string GET_BATTLE_USER_RANK_LOG = BASE_URL + "/get_battle_user_rank_log";
        private static readonly string GET_BATTLE_RESULT_FRIEND_INFO = BASE_URL + "/get_battle_result_friend_info";
        /// <summary>
        /// These four create-result paths are posted only by the Create methods that attach a
        /// checksum computed by BattleResultLogic.
        /// </summary>
        private static readonly string CREATE_BATTLE_RESULT_TEAM_DATA = BASE_URL + "/create_battle_result_team_data";
        private static readonly string CREATE_BATTLE_RESULT_USER_DATA = BASE_URL + "/create_battle_result_user_data";
        private static readonly string CREATE_BATTLE_RESULT_USER_DETAIL_DATA = BASE_URL + "/create_battle_result_user_detail_data";
        private static readonly string CREATE_BATTLE_RESULT_SOLO_USER_DATA = BASE_URL + "/create_battle_result_solo_user_data";

        private static readonly string GET_BATTLE_REWARD_PROBABILITY_MST = BASE_URL + "/get_battle_reward_probability_mst";

        private static readonly string GET_BATTLE_REWARD_MST = BASE_URL + "/get_battle_reward_mst";

        private static readonly string GET_BATTLE_FIRST_RELATION_REWARD_DATA = BASE_URL + "/get_battle_first_relation_reward_data";
        private static readonly string GET_BATTLE_FIRST_RELATION_REWARD_DATA_MY_ALL = BASE_URL + "/get_battle_first_relation_reward_data_my_all";

        private static readonly string GET_BATTLE_USER_CAREER_DATA = BASE_URL + "/get_battle_user_career_data";
        private static readonly string GET_BATTLE_SOLO_USER_HISTORY_DATA = BASE_URL + "/get_battle_solo_user_history_data";
        private static readonly string GET_BATTLE_RESULT_SOLO_USER_DATA = BASE_URL + "/get_battle_result_solo_user_data";
        private static readonly string GET_BATTLE_RESULT_SOLO_FIRST_CLEARED_REWARD_DATA = BASE_URL + "/get_battle_result_solo_first_cleared_reward_data";

        /// <summary>
        /// The maintenance check posts to a different base from the rest of the battle API, so
        /// changing BASE_URL does not move this path.
        /// </summary>
        private static readonly string IS_BATTLE_CLOSE = BASE_MAINTENANCE_URL + "/is_battle_close";
        private static readonly string IS_LAST_MULTI_BATTLE_VALID = BASE_URL + "/is_last_multi_battle_valid";
        private static readonly string IS_END_LAST_BATTLE = BASE_URL + "/is_end_last_battle";
        private static readonly string PUSH_QUEST_START_LOGGER = BASE_URL + "/push_quest_start_logger";
        private static readonly string PUSH_QUEST_END_LOGGER = BASE_URL + "/push_quest_end_logger";
        /// <summary>
        /// This path is a literal that only happens to share BASE_URL's prefix, so editing BASE_URL
        /// leaves it unchanged.
        /// </summary>
        private static readonly string GET_USER_DATA_OWN = "/api/battle/get_user_data_own";
        /// <summary>
        /// The unit master paths sit under a separate prefix with no shared base field, so each
        /// must be edited on its own.
        /// </summary>
        private static readonly string GET_UNIT_MST = "/api/unit/get_unit_mst";

        private static readonly string GET_UNIT_ABILITY_SET_MST = "/api/unit/get_unit_ability_set_mst";
        private static readonly string GET_UNIT_SKILL_MST = "/api/unit/get_unit_skill_mst";
        /// <summary>
        /// The field name lacks the "ability" segment, but its path includes it;
        /// GetUnitAbilityTrapDurabilityMst is the method that posts it.
        /// </summary>
        private static readonly string GET_UNIT_TRAP_DURABILITY_MST = "/api/unit/get_unit_ability_trap_durability_mst";
        private static readonly string GET_UNIT_ABILITY_TRAP_ATTACK_MST = "/api/unit/get_unit_ability_trap_attack_mst";
        private static readonly string GET_UNIT_ABILITY_ELEMENT_ATTACK_MST = "/api/unit/get_unit_ability_element_attack_mst";
        private static readonly string GET_UNIT_ABILITY_ELEMENT_DEFENSE_MST = "/api/unit/get_unit_ability_element_defense_mst";
        private static readonly string GET_UNIT_ABILITY_BREAK_MST = "/api/unit/get_unit_ability_break_mst";
        private static readonly string GET_UNIT_ABILITY_ITEM_EFFECT_MST = "/api/unit/get_unit_ability_item_effect_mst";
        private static readonly string GET_UNIT_ABILITY_PARAMETER_UP_MST = "/api/unit/get_unit_ability_parameter_up_mst";
        /// <summary>
        /// This debug reset is built from BASE_URL like the other battle paths and is posted by
        /// ResetSoloBattleCareerForDebug.
        /// </summary>
        private static readonly string RESET_SOLO_BATTLE_CAREER_FOR_DEBUG = BASE_URL + "/reset_solo_battle_career_for_debug";

        /// <summary>
        /// This uses the Post overload without a request object, so nothing beyond the path is sent
        /// by this method.
        /// </summary>
        public static void IsBattleClose(System.Action<BattleIsCloseByMaintenanceRes> callback) =>
            AppMsgPackDataApi.Post(IS_BATTLE_CLOSE, callback);

        /// <summary>
        /// BattleResultSelectReq serves as the shared selector body for many endpoints here,
        /// including validity checks, result reads and the quest loggers.
        /// </summary>
        public static void IsLastMultiBattleValid(BattleResultSelectReq request, System.Action<BattleIsLastMultiBattleValidRes> callback) =>
            AppMsgPackDataApi.Post(IS_LAST_MULTI_BATTLE_VALID, request, callback);

        public static void IsEndLastBattle(System.Action<BattleIsEndLastBattleRes> callback) =>
            AppMsgPackDataApi.Post(IS_END_LAST_BATTLE, callback);

        public static void GetBattleMst(System.Action<BattleMstRes> callback) =>
            AppMsgPackDataApi.Post(GET_BATTLE_MST, callback);

        public static void GetBattleSoloMst(System.Action<BattleSoloMstRes> callBack) =>
            AppMsgPackDataApi.Post(GET_BATTLE_SOLO_MST, callBack);

        /// <summary>
        /// This overload and the next both post to GET_BATTLE_DATA; this one omits a request body,
        /// and the other sends a BattleResultSelectReq.
        /// </summary>
        public static void GetBattleData(System.Action<BattleDataSelectRes> callback) =>
            AppMsgPackDataApi.Post(GET_BATTLE_DATA, callback);

        public static void GetBattleData(BattleResultSelectReq request, System.Action<BattleDataSelectRes> callback) =>
            AppMsgPackDataApi.Post(GET_BATTLE_DATA, request, callback);

        public static void GetLastMultiBattleData(System.Action<BattleDataSelectRes> callback) =>
            AppMsgPackDataApi.Post(GET_LAST_MULTI_BATTLE_DATA, callback);

        public static void GetBattleCommonMst(System.Action<BattleCommonMstRes> callBack) =>
            AppMsgPackDataApi.Post(GET_BATTLE_COMMON_MST, callBack);

        public static void GetBattleTutorialMst(System.Action<BattleTutorialMstRes> callBack) =>
            AppMsgPackDataApi.Post(GET_BATTLE_TUTORIAL_MST, callBack);

        public static void GetBattleUserData(System.Action<BattleUserDataRes> callBack) =>
            AppMsgPackDataApi.Post(GET_BATTLE_USER_DATA, callBack);

        /// <summary>
        /// This overload sends a selector; the one above posts to the same path without one.
        /// </summary>
        public static void GetBattleUserData(BattleResultSelectReq request, System.Action<BattleUserDataRes> callBack) =>
            AppMsgPackDataApi.Post(GET_BATTLE_USER_DATA, request, callBack);

        public static void GetBattleUserUnitData(System.Action<BattleUserUnitDataRes> callBack) =>
            AppMsgPackDataApi.Post(GET_BATTLE_USER_UNIT_DATA, callBack);

        public static void GetBattleUserUnitData(BattleResultSelectReq request, System.Action<BattleUserUnitDataRes> callBack) =>
            AppMsgPackDataApi.Post(GET_BATTLE_USER_UNIT_DATA, request, callBack);

        /// <summary>
        /// Posts to the update_battle_status path, not to a path named after this method. The enum
        /// is cast to its integer value, so reordering or renumbering BattleStatus members changes
        /// what is sent.
        /// </summary>
        public static void UpdateBattleData(BattleStatus status, System.Action<BattleDataUpdateRes> callBack)
        {
            var request = new BattleStatusUpdateReq();
            request.status = (int)status;
            AppMsgPackDataApi.Post(UPDATE_BATTLE_STATUS, request, callBack);
        }

        public static void CreateBattleData(BattleCreateDataReq request, System.Action<BattleCreateDataRes> callback) => 
            AppMsgPackDataApi.Post(CREATE_BATTLE_DATA, request, callback);

        /// <summary>
        /// This call passes enableIndicator as true. Calls that omit it use whatever default Post
        /// declares.
        /// </summary>
        public static void GetBattleFirstRelationRewardData(BattleResultSelectReq request, System.Action<BattleFirstRelationRewardDataSelectRes> callBack) =>
            AppMsgPackDataApi.Post(GET_BATTLE_FIRST_RELATION_REWARD_DATA, request, callBack, enableIndicator: true);

        /// <summary>
        /// This has the same response type as the call above, but it sends no selector and posts to
        /// the "my_all" path.
        /// </summary>
        public static void GetBattleFirstRelationRewardDataMyAll(System.Action<BattleFirstRelationRewardDataSelectRes> callBack) =>
            AppMsgPackDataApi.Post(GET_BATTLE_FIRST_RELATION_REWARD_DATA_MY_ALL, callBack, enableIndicator: true);

        public static void GetBattleUserRankLog(BattleResultSelectReq request, System.Action<BattleUserRankLogSelectRes> callBack) =>
            AppMsgPackDataApi.Post(GET_BATTLE_USER_RANK_LOG, request, callBack);

        public static void GetBattleSoloUserHistoryData(System.Action<BattleSoloUserHistoryDataRes> callBack) =>
            AppMsgPackDataApi.Post(GET_BATTLE_SOLO_USER_HISTORY_DATA, callBack, enableIndicator: true);

        public static void GetBattleResultSoloFirstClearedRewardData(BattleResultSelectReq request, System.Action<BattleResultSoloFirstClearRewardDataRes> callBack) =>
            AppMsgPackDataApi.Post(GET_BATTLE_RESULT_SOLO_FIRST_CLEARED_REWARD_DATA, request, callBack, enableIndicator: true);

        /// <summary>
        /// デバッグ用。外部パラメータからBattleDataを作成するリクエスト
        /// </summary>
        /// <param name="unitDataRecordList">外部パラメータに依存するMasterでない生成されるデータレコード</param>
        public static void CreateBattleDataForDebug(string lobbyName, string roomName, PreBattleDefine.Stage stageId, BattleRuleType ruleType, List<PhotonPlayerContext> contextList
            , List<BattleUserUnitDataRecord> unitDataRecordList, System.Action<BattleCreateDataRes> callback)
        {
            // This builds the debug create request locally rather than taking one from the caller.
            // It then posts to the debug path, not to CREATE_BATTLE_DATA.
            var request = new BattleCreateDataReq();
            request.lobbyName = lobbyName;
            request.roomId = roomName;
            // Stage and rule enums are sent as their integer values, so their numbering must match
            // what the server expects.
            request.stageId = (int)stageId;
            request.ruleType = (int)ruleType;
            // Entities are added in contextList order, one per context. An empty contextList
            // yields an empty array, which is still posted.
            List<DebugBattleUserEntity> userEntityList = new List<DebugBattleUserEntity>();
            foreach (var context in contextList)
            {
                // This scans unitDataRecordList once per context and keeps the first record whose
                // userId matches. Later duplicates for the same user are ignored. If no record
                // matches, the entity receives the default value of BattleUserUnitDataRecord. For
                // example, with three contexts and records for only two of their users, the third
                // entity gets that default.
                var userUnitData = unitDataRecordList.Where(record => record.userId == context.UserId).FirstOrDefault();
                var userEntity = new DebugBattleUserEntity(context.UserId, context.UserName, context.TeamId, context.PositionId, context.UserRole, userUnitData);
                userEntityList.Add(userEntity);
            }
            // The request field is spelled userEntitytList, and this assignment must use that name
            // as it stands.
            request.userEntitytList = userEntityList.ToArray();
            AppMsgPackDataApi.Post(CREATE_BATTLE_DATA_DEBUG, request, callback);
        }

        public static void GetBattleCpuMovePatternMst(System.Action<BattleCpuMovePatternMstRes> callback) =>
            AppMsgPackDataApi.Post(GET_BATTLE_CPU_MOVE_PATTERN_MST, callback);

        public static void GetBattleCpuMovePatternDetailMst(System.Action<BattleCpuMovePatternDetailMstRes> callback) =>
            AppMsgPackDataApi.Post(GET_BATTLE_CPU_MOVE_PATTERN_DETAIL_MST, callback);

        /// <summary>
        /// The caller's callback is wrapped in a lambda that invokes it with the response. If
        /// callback is null, that Invoke throws NullReferenceException when the response arrives,
        /// not when this method is called.
        /// </summary>
        public static void GetUserDataOwn(System.Action<UserDataOwnRes> callback) =>
            AppMsgPackDataApi.Post(GET_USER_DATA_OWN
                , (UserDataOwnRes res) =>
                {
                    callback.Invoke(res);
                });

        /// <summary>
        /// Like the other unit master getters below, this sends no body and forwards the typed
        /// response straight to the callback.
        /// </summary>
        public static void GetUnitMst(System.Action<UnitMstRes> callback) =>
            AppMsgPackDataApi.Post(GET_UNIT_MST, callback);

        public static void GetUnitAbilitySetMst(System.Action<UnitAbilitySetMstRes> callback) =>
            AppMsgPackDataApi.Post(GET_UNIT_ABILITY_SET_MST, callback);

        public static void GetUnitSkillMst(System.Action<UnitSkillMstRes> callback) =>
            AppMsgPackDataApi.Post(GET_UNIT_SKILL_MST, callback);

        /// <summary>
        /// The public method name includes "Ability" while the field it uses does not; the two are
        /// linked only here.
        /// </summary>
        public static void GetUnitAbilityTrapDurabilityMst(System.Action<UnitAbilityTrapDurabilityMstRes> callback) =>
            AppMsgPackDataApi.Post(GET_UNIT_TRAP_DURABILITY_MST, callback);

        public static void GetUnitAbilityTrapAttackMst(System.Action<UnitAbilityTrapAttackMstRes> callback) =>
            AppMsgPackDataApi.Post(GET_UNIT_ABILITY_TRAP_ATTACK_MST, callback);

        public static void GetUnitAbilityElementAttackMst(System.Action<UnitAbilityElementAttackMstRes> callback) =>
            AppMsgPackDataApi.Post(GET_UNIT_ABILITY_ELEMENT_ATTACK_MST, callback);

        public static void GetUnitAbilityElementDefenseMst(System.Action<UnitAbilityElementDefenseMstRes> callback) =>
            AppMsgPackDataApi.Post(GET_UNIT_ABILITY_ELEMENT_DEFENSE_MST, callback);

        public static void GetUnitAbilityBreakMst(System.Action<UnitAbilityBreakMstRes> callback) =>
            AppMsgPackDataApi.Post(GET_UNIT_ABILITY_BREAK_MST, callback);

        public static void GetUnitAbilityItemEffectMst(System.Action<UnitAbilityItemEffectMstRes> callback) =>
            AppMsgPackDataApi.Post(GET_UNIT_ABILITY_ITEM_EFFECT_MST, callback);

        public static void GetUnitAbilityParameterUpMst(System.Action<UnitAbilityParameterUpMstRes> callback) =>
            AppMsgPackDataApi.Post(GET_UNIT_ABILITY_PARAMETER_UP_MST, callback);

        public static void GetBattleResultTeamData(BattleResultSelectReq request, System.Action<BattleResultTeamDataSelectRes> callback) =>
            AppMsgPackDataApi.Post(GET_BATTLE_RESULT_TEAM_DATA, request, callback);

        public static void GetBattleResultUserData(BattleResultSelectReq request, System.Action<BattleResultUserDataSelectRes> callback) =>
            AppMsgPackDataApi.Post(GET_BATTLE_RESULT_USER_DATA, request, callback);

        public static void GetBattleResultUserDetailData(BattleResultSelectReq request, System.Action<BattleResultUserDetailDataSelectRes> callback) =>
            AppMsgPackDataApi.Post(GET_BATTLE_RESULT_USER_DETAIL_DATA, request, callback);

        /// <summary>
        /// Only the base reward-item read passes enableIndicator; the ex-data read below leaves it
        /// at the default.
        /// </summary>
        public static void GetBattleResultRewardData(BattleResultSelectReq request, System.Action<BattleResultRewardItemDataSelectRes> callback) =>
            AppMsgPackDataApi.Post(GET_BATTLE_RESULT_REWARD_ITEM_DATA, request, callback, enableIndicator: true);

        public static void GetBattleResultRewardItemExData(BattleResultSelectReq request, System.Action<BattleResultRewardItemExDataSelectRes> callback) =>
            AppMsgPackDataApi.Post(GET_BATTLE_RESULT_REWARD_ITEM_EX_DATA, request, callback);

        /// <summary>
        /// This packs three plain values into a selector request. userUnitId is a long while the
        /// two ids are int, so callers holding a wider battle or user id must narrow it first.
        /// </summary>
        public static void GetBattleResultFriendInfoData(int battleDataId, int userId, long userUnitId, System.Action<BattleResultFriendInfoDataSelectRes> callback)
        {
            BattleResultFriendInfoDataSelectReq request = new BattleResultFriendInfoDataSelectReq();
            request.battleDataId = battleDataId;
            request.userId = userId;
            request.userUnitId = userUnitId;
            AppMsgPackDataApi.Post(GET_BATTLE_RESULT_FRIEND_INFO, request, callback);
        }

        /// <summary>
        /// The list and battleDataId are set before the checksum because GetCheckSumResultTeamData
        /// receives the whole request. Any request field that feeds the checksum must be assigned
        /// above that line. A null list makes ToArray throw NullReferenceException before anything
        /// is posted.
        /// </summary>
        public static void CreateBattleResultTeamData(int battleDataId, List<BattleResultTeamDataRecord> list, System.Action<BattleResultDataCreateRes> callback)
        {
            BattleResultTeamDataCreateReq request = new BattleResultTeamDataCreateReq();
            request.battleResultTeamDataList = list.ToArray();
            request.battleDataId = battleDataId;
            request.checkSum = BattleResultLogic.GetCheckSumResultTeamData(request);

            AppMsgPackDataApi.Post(CREATE_BATTLE_RESULT_TEAM_DATA, request, callback);
        }

        /// <summary>
        /// This follows the same order as the team-data method: the payload and id are filled, then
        /// the checksum is taken from the finished request. The user-data checksum function differs
        /// from the team-data one.
        /// </summary>
        public static void CreateBattleResultUserData(int battleDataId, List<BattleResultUserDataRecord> list, System.Action<BattleResultDataCreateRes> callback)
        {
            BattleResultUserDataCreateReq request = new BattleResultUserDataCreateReq();
            request.battleResultUserDataList = list.ToArray();
            request.battleDataId = battleDataId;
            request.checkSum = BattleResultLogic.GetCheckSumResultUserData(request);

            AppMsgPackDataApi.Post(CREATE_BATTLE_RESULT_USER_DATA, request, callback);
        }

        /// <summary>
        /// This follows the same fill-then-checksum order, using the detail-data checksum function.
        /// </summary>
        public static void CreateBattleResultUserDetailData(int battleDataId, List<BattleResultUserDetailDataRecord> list, System.Action<BattleResultDataCreateRes> callback)
        {
            BattleResultUserDetailDataCreateReq request = new BattleResultUserDetailDataCreateReq();
            request.battleResultUserDetailDataList = list.ToArray();
            request.battleDataId = battleDataId;
            request.checkSum = BattleResultLogic.GetCheckSumResultUserDetailData(request);

            AppMsgPackDataApi.Post(CREATE_BATTLE_RESULT_USER_DETAIL_DATA, request, callback);
        }

        /// <summary>
        /// The solo result carries a single record rather than an array, so a null record is
        /// assigned as is. The checksum is still computed from the filled request, and this post
        /// passes enableIndicator as true.
        /// </summary>
        public static void CreateBattleResultSoloUserData(int battleDataId, BattleResultSoloUserDataRecord record, System.Action<BattleResultSoloUserDataCreateRes> callback)
        {
            BattleResultSoloUserDataCreateReq request = new BattleResultSoloUserDataCreateReq();
            request.battleResultSoloUserData = record;
            request.battleDataId = battleDataId;
            request.checkSum = BattleResultLogic.GetCheckSumResultSoloData(request);

            AppMsgPackDataApi.Post(CREATE_BATTLE_RESULT_SOLO_USER_DATA, request, callback, enableIndicator: true);
        }

        /// <summary>
        /// Unlike the result-create methods, this request carries no battleDataId and no checksum;
        /// it holds only the copied RTT list. A null list throws NullReferenceException at ToArray.
        /// </summary>
        public static void CreateBattlePhotonStatsData(List<BattlePhotonRttStatsDataRecord> photonRttStatsList, System.Action<BattlePhotonRttStatsCreateRes> callback)
        {
            BattlePhotonRttStatsCreateReq request = new BattlePhotonRttStatsCreateReq();
            request.photonRttStatsList = photonRttStatsList.ToArray();

            AppMsgPackDataApi.Post(CREATE_BATTLE_PHOTON_RTT_STATS_DATA, request, callback, enableIndicator: true);
        }

        public static void GetBattleRewardProbabilityMst(System.Action<BattleRewardProbabilityMstRes> callback) =>
            AppMsgPackDataApi.Post(GET_BATTLE_REWARD_PROBABILITY_MST, callback);

        /// <summary>
        /// This posts with no body, like the reward probability master getter above it.
        /// </summary>
        public static void GetBattleRewardMst(System.Action<BattleRewardMstRes> callback) => 
            AppMsgPackDataApi.Post(GET_BATTLE_REWARD_MST, callback);

        public static void GetBattleResultSoloUserData(BattleResultSelectReq request, System.Action<BattleResultSoloUserDataSelectRes> callback) =>
            AppMsgPackDataApi.Post(GET_BATTLE_RESULT_SOLO_USER_DATA, request, callback);

        /// <summary>
        /// This getter sends no body but passes enableIndicator as true.
        /// </summary>
        public static void GetBattleUserCareerData(System.Action<BattleUserCareerDataRes> callback) =>
        AppMsgPackDataApi.Post(GET_BATTLE_USER_CAREER_DATA, callback, enableIndicator: true);

        /// <summary>
        /// The start and end loggers send the same selector shape with only battleDataId set. They
        /// differ only in path, and both reply with BattleDataUpdateRes.
        /// </summary>
        public static void PushQuestStartLogger(int battleDataId, System.Action<BattleDataUpdateRes> callback)
        {
            var request = new BattleResultSelectReq();
            request.battleDataId = battleDataId;
            AppMsgPackDataApi.Post(PUSH_QUEST_START_LOGGER, request, callback);
        }


        /// <summary>
        /// This mirrors PushQuestStartLogger but posts to the end-logger path.
        /// </summary>
        public static void PushQuestEndLogger(int battleDataId, System.Action<BattleDataUpdateRes> callback)
        {
            var request = new BattleResultSelectReq();
            request.battleDataId = battleDataId;
            AppMsgPackDataApi.Post(PUSH_QUEST_END_LOGGER, request, callback);
        }

        /// <summary>
        /// This posts to the debug reset path with no body; the reply type is BattleDebugRes.
        /// </summary>
        public static void ResetSoloBattleCareerForDebug(System.Action<BattleDebugRes> callback) =>
            AppMsgPackDataApi.Post(RESET_SOLO_BATTLE_CAREER_FOR_DEBUG, callback);
    }
}
