/*
 * Wraps the endpoints under /api/unit: each public method may fill a request object from its
 * arguments, then hands the path, the request and the callbacks to AppMsgPackDataApi.Post. The
 * parameterless Get methods and the two Regist methods send no request body and pass the caller's
 * callback straight through. Methods that send data use one of three error policies: forward the
 * error to the caller, show a popup via AppUtilty.ShowErrorPopupWithOkCancel, or do both. The
 * class holds no mutable state, so each call stands alone.
 */
using System;


namespace Ralvizo
{
	public static class UnitService
	{
		#region Constant

		/// <summary>
		/// Static readonly initializers run in textual order, so this prefix must stay above every
		/// path built from it; if it were moved below them, they would concatenate a null prefix
		/// and lose "/api/unit".
		/// </summary>
		private static readonly string BASE_URL = "/api/unit";
		private static readonly string GET_UNIT_MST = BASE_URL + "/get_unit_mst";
		private static readonly string GET_UNIT_SKILL_MST = BASE_URL + "/get_unit_skill_mst";
		private static readonly string GET_UNIT_ABILITY_SET_MST = BASE_URL + "/get_unit_ability_set_mst";
		private static readonly string GET_UNIT_ABILITY_TRAP_DURABILITY_MST = BASE_URL + "/get_unit_ability_trap_durability_mst";
		private static readonly string GET_UNIT_ABILITY_TRAP_ATTACK_MST = BASE_URL + "/get_unit_ability_trap_attack_mst";
		private static readonly string GET_UNIT_ABILITY_ELEMENT_ATTACK_MST = BASE_URL + "/get_unit_ability_element_attack_mst";
		private static readonly string GET_UNIT_ABILITY_ELEMENT_DEFENSE_MST = BASE_URL + "/get_unit_ability_element_defense_mst";
		private static readonly string GET_UNIT_ABILITY_BREAK_MST = BASE_URL + "/get_unit_ability_break_mst";
		private static readonly string GET_UNIT_EVOLUTION_MST = BASE_URL + "/get_unit_evolution_mst";
		private static readonly string GET_UNIT_EVOLUTION_MATERIAL_MST = BASE_URL + "/get_unit_evolution_material_mst";
		private static readonly string GET_UNIT_SALE_MST = BASE_URL + "/get_unit_sale_mst";
		private static readonly string GET_UNIT_LEVEL_MST = BASE_URL + "/get_unit_level_mst";
		private static readonly string GET_UNIT_MERGE_GOLD_MST = BASE_URL + "/get_unit_merge_gold_mst";
		private static readonly string GET_SKILL_LEVEL_MST = BASE_URL + "/get_skill_level_mst";
		private static readonly string GET_MERGE_UNIT_EXP_MST = BASE_URL + "/get_merge_unit_exp_mst";
		private static readonly string GET_MERGE_UNIT_EXP_ITEM_MST = BASE_URL + "/get_merge_unit_exp_item_mst";
		private static readonly string GET_MERGE_SKILL_EXP_MST = BASE_URL + "/get_merge_skill_exp_mst";
		private static readonly string GET_MERGE_SKILL_EXP_ITEM_MST = BASE_URL + "/get_merge_skill_exp_item_mst";
		private static readonly string GET_MERGE_LUCK_MST = BASE_URL + "/get_merge_luck_mst";
		private static readonly string GET_MERGE_LUCK_ITEM_MST = BASE_URL + "/get_merge_luck_item_mst";
		private static readonly string GET_MERGE_TASU_MST = BASE_URL + "/get_merge_tasu_mst";
		private static readonly string GET_USER_UNIT_DATA_USER_ID = BASE_URL + "/get_user_unit_data_user_id";
		private static readonly string GET_UNIT_VOICE_MST = BASE_URL + "/get_unit_voice_mst";
		private static readonly string GET_UNIT_VOICE_SET_MST = BASE_URL + "/get_unit_voice_set_mst";
		private static readonly string GET_UNIT_DECK_MAIN_DATA = BASE_URL + "/get_unit_deck_main_data";
		private static readonly string GET_UNIT_DECK_SUB_DATA = BASE_URL + "/get_unit_deck_sub_data";
		private static readonly string GET_UNIT_COMMON_MST = BASE_URL + "/get_unit_common_mst";
		private static readonly string GET_UNIT_DETAIL_DATA = BASE_URL + "/get_unit_detail_data";
		private static readonly string SET_SOLO_UNIT_PARTY = BASE_URL + "/set_solo_unit_party";
		/// <summary>
		/// The path suffix here is set_sale_data, and that string is what SetUnitSale posts to.
		/// </summary>
		private static readonly string SET_UNIT_SALE = BASE_URL + "/set_sale_data";
		private static readonly string SET_MERGE_UNIT = BASE_URL + "/set_merge_unit";
		private static readonly string SET_MERGE_ITEM = BASE_URL + "/set_merge_item";
		private static readonly string SET_UNIT_DECK_MAIN = BASE_URL + "/set_unit_deck_main";
		private static readonly string SET_UNIT_DECK_SUB = BASE_URL + "/set_unit_deck_sub";
		private static readonly string RESET_UNIT_DECK = BASE_URL + "/reset_unit_deck";
		private static readonly string EXEC_UNIT_EVOLUTION = BASE_URL + "/exec_unit_evolution";
		private static readonly string REGIST_MAIN_UNIT_DECK = BASE_URL + "/regist_main_unit_deck";
		private static readonly string REGIST_SUB_UNIT_DECK = BASE_URL + "/regist_sub_unit_deck";
		private static readonly string IS_MERGE_CAMPAIGN = BASE_URL + "/is_merge_campaign";

		#endregion


		#region API

		/// <summary>
		/// Each parameterless Get method below has this shape: no request body, and the caller's
		/// callback handed over directly with no wrapper and no local error handler, so failure
		/// handling is whatever the two-argument Post overload does.
		/// </summary>
		public static void GetUnitMst(Action<UnitMstRes> callback)
		{
			AppMsgPackDataApi.Post(GET_UNIT_MST, callback);
		}

		public static void GetUnitSkillMst(Action<UnitSkillMstRes> callback)
		{
			AppMsgPackDataApi.Post(GET_UNIT_SKILL_MST, callback);
		}

		public static void GetUnitAbilitySetMst(Action<UnitAbilitySetMstRes> callback)
		{
			AppMsgPackDataApi.Post(GET_UNIT_ABILITY_SET_MST, callback);
		}

		public static void GetUnitAbilityTrapDurabilityMst(Action<UnitAbilityTrapDurabilityMstRes> callback)
		{
			AppMsgPackDataApi.Post(GET_UNIT_ABILITY_TRAP_DURABILITY_MST, callback);
		}

		public static void GetUnitAbilityTrapAttackMst(Action<UnitAbilityTrapAttackMstRes> callback)
		{
			AppMsgPackDataApi.Post(GET_UNIT_ABILITY_TRAP_ATTACK_MST, callback);
		}

		public static void GetUnitAbilityElementAttackMst(Action<UnitAbilityElementAttackMstRes> callback)
		{
			AppMsgPackDataApi.Post(GET_UNIT_ABILITY_ELEMENT_ATTACK_MST, callback);
		}

		public static void GetUnitAbilityElementDefenseMst(Action<UnitAbilityElementDefenseMstRes> callback)
		{
			AppMsgPackDataApi.Post(GET_UNIT_ABILITY_ELEMENT_DEFENSE_MST, callback);
		}

		public static void GetUnitAbilityBreakMst(Action<UnitAbilityBreakMstRes> callback)
		{
			AppMsgPackDataApi.Post(GET_UNIT_ABILITY_BREAK_MST, callback);
		}

		public static void GetUnitEvolutionMst(Action<UnitEvolutionMstRes> callback)
		{
			AppMsgPackDataApi.Post(GET_UNIT_EVOLUTION_MST, callback);
		}

		public static void GetUnitEvolutionMaterialMst(Action<UnitEvolutionMaterialMstRes> callback)
		{
			AppMsgPackDataApi.Post(GET_UNIT_EVOLUTION_MATERIAL_MST, callback);
		}

		public static void GetUnitSaleMst(Action<UnitSaleMstRes> callback)
		{
			AppMsgPackDataApi.Post(GET_UNIT_SALE_MST, callback);
		}

		public static void GetUnitLevelMst(Action<UnitLevelMstRes> callback)
		{
			AppMsgPackDataApi.Post(GET_UNIT_LEVEL_MST, callback);
		}

		public static void GetUnitMergeGoldMst(Action<UnitMergeGoldMstRes> callback)
		{
			AppMsgPackDataApi.Post(GET_UNIT_MERGE_GOLD_MST, callback);
		}

		public static void GetSkillLevelMst(Action<SkillLevelMstRes> callback)
		{
			AppMsgPackDataApi.Post(GET_SKILL_LEVEL_MST, callback);
		}

		public static void GetMergeUnitExpMst(Action<MergeUnitExpMstRes> callback)
		{
			AppMsgPackDataApi.Post(GET_MERGE_UNIT_EXP_MST, callback);
		}

		public static void GetMergeUnitExpItemMst(Action<MergeUnitExpItemMstRes> callback)
		{
			AppMsgPackDataApi.Post(GET_MERGE_UNIT_EXP_ITEM_MST, callback);
		}

		public static void GetMergeSkillExpMst(Action<MergeSkillExpMstRes> callback)
		{
			AppMsgPackDataApi.Post(GET_MERGE_SKILL_EXP_MST, callback);
		}

		public static void GetMergeSkillExpItemMst(Action<MergeSkillExpItemMstRes> callback)
		{
			AppMsgPackDataApi.Post(GET_MERGE_SKILL_EXP_ITEM_MST, callback);
		}

		public static void GetMergeLuckMst(Action<MergeLuckMstRes> callback)
		{
			AppMsgPackDataApi.Post(GET_MERGE_LUCK_MST, callback);
		}

		public static void GetMergeLuckItemMst(Action<MergeLuckItemMstRes> callback)
		{
			AppMsgPackDataApi.Post(GET_MERGE_LUCK_ITEM_MST, callback);
		}

		public static void GetMergeTasuMst(Action<MergeTasuMstRes> callback)
		{
			AppMsgPackDataApi.Post(GET_MERGE_TASU_MST, callback);
		}

		/// <summary>
		/// Takes no id argument and sends no request body, the same as the master-data fetches
		/// above.
		/// </summary>
		public static void GetUserUnitDataUnitId(Action<UserUnitDataRes> callback)
		{
			AppMsgPackDataApi.Post(GET_USER_UNIT_DATA_USER_ID, callback);
		}

		public static void GetUnitVoiceMst(Action<UnitVoiceMstRes> callback)
		{
			AppMsgPackDataApi.Post(GET_UNIT_VOICE_MST, callback);
		}

		public static void GetUnitVoiceSetMst(Action<UnitVoiceSetMstRes> callback)
		{
			AppMsgPackDataApi.Post(GET_UNIT_VOICE_SET_MST, callback);
		}

		public static void GetUnitDeckMainData(Action<UnitDeckMainDataRes> callback)
		{
			AppMsgPackDataApi.Post(GET_UNIT_DECK_MAIN_DATA, callback);
		}

		public static void GetUnitDeckSubData(Action<UnitDeckSubDataRes> callback)
		{
			AppMsgPackDataApi.Post(GET_UNIT_DECK_SUB_DATA, callback);
		}

		/// <summary>
		/// Sends no request body and expects the same response type as GetUnitDeckMainData, so one
		/// handler can process both results.
		/// </summary>
		public static void RegistMainUnitDeck(Action<UnitDeckMainDataRes> callback)
		{
			AppMsgPackDataApi.Post(REGIST_MAIN_UNIT_DECK, callback);
		}

		/// <summary>
		/// The sub-deck counterpart of RegistMainUnitDeck; its response type matches
		/// GetUnitDeckSubData.
		/// </summary>
		public static void RegistSubUnitDeck(Action<UnitDeckSubDataRes> callback)
		{
			AppMsgPackDataApi.Post(REGIST_SUB_UNIT_DECK, callback);
		}

		public static void GetUnitCommonMst(Action<UnitCommonMstRes> callback)
		{
			AppMsgPackDataApi.Post(GET_UNIT_COMMON_MST, callback);
		}

		/// <summary>
		/// The unit strings go into the request as given, with no length or content check here.
		/// Success is forwarded to callback, while failure is handled here with a popup, so
		/// callback never sees an error.
		/// </summary>
		public static void SetSoloUnitParty( string[] unitInfo, Action< SoloBattlePartyDataRes > callback)
		{
			SoloBattlePartyDataReq req = new SoloBattlePartyDataReq();
			req.partyUnitData = unitInfo;
			Action<SoloBattlePartyDataRes> successCallback = (SoloBattlePartyDataRes res) =>
			{
				callback(res);
			};
			Action<AppResErrorContainer> errorCallback  = (AppResErrorContainer error) =>
			{
				// The ok action handed to the popup only writes a log line; it changes no state
				// and triggers no retry.
				Action okAction = () => { ValbeTec.StaticUnityLoggerT<Debug>.Log("Ok Action" ); };
				AppUtilty.ShowErrorPopupWithOkCancel(okAction, error);
			};
			AppMsgPackDataApi.Post(SET_SOLO_UNIT_PARTY, req, successCallback, errorCallback);
		}

		/// <summary>
		/// Sends the listed unit ids in one request. This is the only method here that both
		/// notifies the caller and shows a popup on failure.
		/// </summary>
		public static void SetUnitSale(long[] userUnitId,Action<UnitSaleDataRes> callback, Action< AppResErrorContainer > errorCallback)
		{
			UnitSaleDataReq req = new UnitSaleDataReq();
			req.userUnitDataId = userUnitId;
			Action<UnitSaleDataRes> successCallback = (UnitSaleDataRes res) =>
			{
				callback(res);
			};
			Action<AppResErrorContainer> errorAction  = (AppResErrorContainer error) =>
			{
				// The caller's handler runs before the popup is raised; if it throws, the popup
				// line below is never reached.
				errorCallback(error);
				Action okAction = () => { ValbeTec.StaticUnityLoggerT<Debug>.Log("Ok Action" ); };
				AppUtilty.ShowErrorPopupWithOkCancel(okAction, error);
			};
			AppMsgPackDataApi.Post(SET_UNIT_SALE, req, successCallback, errorAction);
		}
		/// <summary>
		/// Sends one target id plus a list of ids. Failures go only to errorCallback with no popup,
		/// so the caller must show them.
		/// </summary>
		public static void SetUnitMerge(long userUnitDataId,long[] userUnitDataIdList,Action<UnitMergeDataRes> callback, Action< AppResErrorContainer > errorCallback)
		{
			UnitMergeDataReq req = new UnitMergeDataReq();
			req.userUnitDataId = userUnitDataId;
			req.userUnitDataIdList = userUnitDataIdList;
			Action<UnitMergeDataRes> successCallback = (UnitMergeDataRes res) =>
			{
				callback(res);
			};
			Action<AppResErrorContainer> errorAction  = (AppResErrorContainer error) =>
			{
				errorCallback(error);
			};
			AppMsgPackDataApi.Post(SET_MERGE_UNIT, req, successCallback, errorAction);
		}
		/// <summary>
		/// Sends the target id, an item id and a count. itemNum gets no range check here, so a zero
		/// or negative count reaches the request unchanged. Errors raise a popup and are not passed
		/// to callback.
		/// </summary>
		public static void SetUnitMergeItem(long userUnitDataId, int userItemId, int itemNum, Action< UnitMergeDataItemRes > callback)
		{
			UnitMergeDataItemReq req = new UnitMergeDataItemReq();
			req.userUnitDataId = userUnitDataId;
			req.userItemId = userItemId;
			req.itemNum = itemNum;
			Action<UnitMergeDataItemRes> successCallback = (UnitMergeDataItemRes res) =>
			{
				callback(res);
			};
			Action<AppResErrorContainer> errorCallback  = (AppResErrorContainer error) =>
			{
				Action okAction = () => { ValbeTec.StaticUnityLoggerT<Debug>.Log("Ok Action" ); };
				AppUtilty.ShowErrorPopupWithOkCancel(okAction, error);
			};
			AppMsgPackDataApi.Post(SET_MERGE_ITEM, req, successCallback, errorCallback);
		}
		public static void SetUnitDeckMain(long userUnitDataId, int deckNo, Action<UnitDeckMainDataRes> callback)
		{
			UnitDeckMainDataReq req = new UnitDeckMainDataReq();
			// The request field takes the id as an int, so the long is cast. In the default
			// unchecked context, an id above 2147483647 wraps to a different number.
			req.userUnitDataId = (int)userUnitDataId;
			req.deckNo = deckNo;
			Action<UnitDeckMainDataRes> successCallback = (UnitDeckMainDataRes res) =>
			{
				callback(res);
			};
			Action<AppResErrorContainer> errorAction  = (AppResErrorContainer error) =>
			{
				Action okAction = () => { ValbeTec.StaticUnityLoggerT<Debug>.Log("Ok Action" ); };
				AppUtilty.ShowErrorPopupWithOkCancel(okAction, error);
			};
			AppMsgPackDataApi.Post(SET_UNIT_DECK_MAIN, req, successCallback, errorAction);
		}
		public static void SetUnitDeckSub(long userUnitDataIdSub1,long userUnitDataIdSub2,int deckNo ,Action<UnitDeckSubDataRes> callback)
		{
			UnitDeckSubDataReq req = new UnitDeckSubDataReq();
			// Both sub ids are narrowed to int the same way as in SetUnitDeckMain, while deckNo
			// goes in unchanged.
			req.userUnitDataIdSub1 = (int)userUnitDataIdSub1;
			req.userUnitDataIdSub2 = (int)userUnitDataIdSub2;
			req.deckNo = deckNo;
			Action<UnitDeckSubDataRes> successCallback = (UnitDeckSubDataRes res) =>
			{
				callback(res);
			};
			Action<AppResErrorContainer> errorAction  = (AppResErrorContainer error) =>
			{
				Action okAction = () => { ValbeTec.StaticUnityLoggerT<Debug>.Log("Ok Action" ); };
				AppUtilty.ShowErrorPopupWithOkCancel(okAction, error);
			};
			AppMsgPackDataApi.Post(SET_UNIT_DECK_SUB, req, successCallback, errorAction);
		}
		/// <summary>
		/// Only the deck number is sent. The response type is UnitDeckDataRes, unlike the main and
		/// sub setters, which return their own deck types.
		/// </summary>
		public static void ResetUnitDeck(int deckNo, Action<UnitDeckDataRes> callback)
		{
			UnitDeckResetReq req = new UnitDeckResetReq();
			req.deckNo = deckNo;
			Action<UnitDeckDataRes> successCallback = (UnitDeckDataRes res) =>
			{
				callback(res);
			};
			Action<AppResErrorContainer> errorAction  = (AppResErrorContainer error) =>
			{
				Action okAction = () => { ValbeTec.StaticUnityLoggerT<Debug>.Log("Ok Action" ); };
				AppUtilty.ShowErrorPopupWithOkCancel(okAction, error);
			};
			AppMsgPackDataApi.Post(RESET_UNIT_DECK, req, successCallback, errorAction);
		}

		/// <summary>
		/// Builds the request with an object initializer and uses the three-argument Post overload.
		/// No error lambda is given, so failure handling is left to Post and onSuccess is the only
		/// path back to the caller.
		/// </summary>
		public static void ExecUnitEvolution(long lUserUnitDataId, int iEvolutionType,Action<UnitEvolutionRes>  onSuccess){
            UnitEvolutionReq req = new UnitEvolutionReq{userUnitDataId = lUserUnitDataId, evolutionType = iEvolutionType};

            AppMsgPackDataApi.Post(EXEC_UNIT_EVOLUTION, req, onSuccess);
        }
		/// <summary>
		/// Uses the same popup-on-error policy as the deck setters but calls the six-argument Post
		/// overload, passing AppErrorHandler.ErrorPopupMode.Auto and false; only this method and
		/// isMergeCampaign pass those two arguments.
		/// </summary>
		public static void GetUnitDetailData(long userUnitDataId, Action<UnitDetailDataRes> callback)
		{
			UnitDetailDataReq req = new UnitDetailDataReq();
			req.userUnitDataId = userUnitDataId;
			Action<UnitDetailDataRes> successCallback = (UnitDetailDataRes res) =>
			{
				callback(res);
			};
			Action<AppResErrorContainer> errorAction  = (AppResErrorContainer error) =>
			{
				Action okAction = () => { ValbeTec.StaticUnityLoggerT<Debug>.Log("Ok Action" ); };
				AppUtilty.ShowErrorPopupWithOkCancel(okAction, error);
			};
			AppMsgPackDataApi.Post(GET_UNIT_DETAIL_DATA, req, successCallback, errorAction, AppErrorHandler.ErrorPopupMode.Auto, false);
		}
		
	    public static void isMergeCampaign(Action<UnitMergeCampaignRes> onSuccess)
		{
			// Passes null as the error handler, so nothing here reacts to a failure; handling
			// rests on ErrorPopupMode.Auto and the false flag given to Post.
			AppMsgPackDataApi.Post(IS_MERGE_CAMPAIGN, onSuccess, null, AppErrorHandler.ErrorPopupMode.Auto, false);
		}

		#endregion
	}
}
