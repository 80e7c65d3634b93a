/*
 * Runs groups of server API calls for a debug screen and writes each result as one line in a UI
 * Text. ExecuteApi stores the target Text, clears it and the shared StringBuilder, then dispatches
 * on an ApiType value to one group method. Each group method issues one or more service requests.
 * Their callbacks call display, which appends to the shared buffer and redisplays all of it.
 * Callback delegates are kept in static fields and built on first use. The All group loops over
 * every other enum value, and while it runs it turns off the flag that makes Item also run the
 * Unit calls.
 */
namespace Ralvizo
{
	using System;
	using System.Collections.Generic;
	using System.Text;
	using UnityEngine;
	using UnityEngine.UI;

	public static class DebugApiLogic
	{
		/// <summary>
		/// ExecuteApi sets this field and display writes through it, so display would fail if a
		/// callback ran before any ExecuteApi call. Callbacks always write to whichever Text was
		/// passed most recently.
		/// </summary>
		private static Text progressingText = null;

		/// <summary>
		/// Holds every line of the current run. It is also passed by reference to the guild helper,
		/// which can append to the same buffer.
		/// </summary>
		private static StringBuilder sb = new StringBuilder();

		/// <summary>
		/// This field and those below each hold one result callback. A callback is built on the
		/// first run of its group and reused on later runs.
		/// </summary>
		private static Action<UserItemDataRes> onGetUserItemData;

		private static Action<ItemMstSelectRes> onGetItemMst;

		private static Action<UnitMstRes> onGetUnitMst;

		private static Action<UnitSkillMstRes> onGetUnitSkillMst;

		private static Action<UnitAbilitySetMstRes> onGetUnitAbilitySetMst;

		private static Action<UnitAbilityTrapDurabilityMstRes> onGetUnitAbilityTrapDurabilityMst;

		private static Action<UnitAbilityTrapAttackMstRes> onGetUnitAbilityTrapAttackMst;

		private static Action<UnitAbilityElementAttackMstRes> onGetUnitAbilityElementAttackMst;

		private static Action<UnitAbilityElementDefenseMstRes> onGetUnitAbilityElementDefenseMst;

		private static Action<UnitAbilityBreakMstRes> onGetUnitAbilityBreakMst;

		private static Action<UnitEvolutionMstRes> onGetUnitEvolutionMst;

		private static Action<UnitEvolutionMaterialMstRes> onGetUnitEvolutionMaterialMst;

		private static Action<UnitSaleMstRes> onGetUnitSaleMst;

		private static Action<UnitLevelMstRes> onGetUnitLevelMst;

		private static Action<UnitMergeGoldMstRes> onGetUnitMergeGoldMst;

		private static Action<SkillLevelMstRes> onGetSkillLevelMst;

		private static Action<MergeUnitExpMstRes> onGetMergeUnitExpMst;

		private static Action<MergeUnitExpItemMstRes> onGetMergeUnitExpItemMst;

		private static Action<MergeSkillExpMstRes> onGetMergeSkillExpMst;

		private static Action<MergeSkillExpItemMstRes> onGetMergeSkillExpItemMst;

		private static Action<MergeLuckMstRes> onGetMergeLuckMst;

		private static Action<MergeLuckItemMstRes> onGetMergeLuckItemMst;

		private static Action<MergeTasuMstRes> onGetMergeTasuMst;

		private static Action<UserUnitDataRes> onGetUserUnitDataUnitId;

		private static Action<UnitVoiceMstRes> onGetUnitVoiceMst;

		private static Action<UnitVoiceSetMstRes> onGetUnitVoiceSetMst;

		private static Action<UnitDeckMainDataRes> onGetUnitDeckMainData;

		private static Action<UnitDeckSubDataRes> onGetUnitDeckSubData;

		/// <summary>
		/// This has the same result type as onGetUnitDeckMainData but is a separate delegate, so
		/// results of the register call get their own label.
		/// </summary>
		private static Action<UnitDeckMainDataRes> onRegistMainUnitDeck;

		private static Action<UnitDeckSubDataRes> onRegistSubUnitDeck;

		private static Action<UnitCommonMstRes> onGetUnitCommonMstRes;

		private static Action<UserDataOwnRes> onGetUserDataOwn;

		private static Action<NewPresentDataSelectRes> onGetPresentDataSelect;

		private static Action<SoundMainMstRes> onGetSoundMainMst;

		private static Action<SoundBattleMstRes> onGetSoundBattleMst;

		private static Action<BattlePhotonRttStatsCreateRes> onStatsCreateRes;

		/// <summary>
		/// When true, executeApiItem goes on to run executeApiUnit. executeApiAll clears it for the
		/// length of its loop and sets it back afterwards.
		/// </summary>
		private static bool doRelationApi = true;

		public static void ExecuteApi(Text text, DebugApiController.ApiType apiType)
		{
			// The Text is stored before anything else because every later display call, including
			// those from callbacks, writes through this field.
			progressingText = text;
			progressingText.text = string.Empty;
			// This clears the shared buffer so that each run shows only its own output. Callbacks
			// from an earlier run that arrive late still append to it.
			sb.Length = 0;
			executeApi(apiType);
		}

		private static void executeApi(DebugApiController.ApiType apiType)
		{
			// An ApiType value with no case here does nothing.
			switch (apiType)
			{
			// All reaches back into this method once for each other enum value, through
			// executeApiAll.
			case DebugApiController.ApiType.All:
				executeApiAll();
				break;
			case DebugApiController.ApiType.Battle:
				executeApiBattle();
				break;
			case DebugApiController.ApiType.Guild:
				executeApiGuild();
				break;
			case DebugApiController.ApiType.Item:
				executeApiItem();
				break;
			case DebugApiController.ApiType.Player:
				executeApiPlayer();
				break;
			case DebugApiController.ApiType.Unit:
				executeApiUnit();
				break;
			case DebugApiController.ApiType.User:
				executeApiUser();
				break;
			case DebugApiController.ApiType.PresentBox:
				executeApiPresentBox();
				break;
			case DebugApiController.ApiType.Sound:
				executeApiSound();
				break;
			case DebugApiController.ApiType.BattleResult:
				executeApiBattleResult();
				break;
			}
		}

		/// <summary>
		/// For example, display("A") followed by display("B") leaves the Text showing A and B on
		/// separate lines, with a trailing line break.
		/// </summary>
		private static void display(string text)
		{
			// The whole accumulated buffer is redisplayed on every call, so results pile up in the
			// order their callbacks arrive, one per line.
			progressingText.text = sb.Append(text).AppendLine().ToString();
		}

		private static void executeApiAll()
		{
			// Turning this off stops Item from also running the Unit calls while All runs Unit on
			// its own, so those calls are not made twice. It is restored at the end. The services
			// are asynchronous, so this flag only affects the synchronous dispatch.
			doRelationApi = false;

			// Enum.GetValues returns the values in ascending order of their underlying numbers, so
			// groups are dispatched in that order. A new enum member with no switch case is
			// reached here but does nothing.
			foreach (DebugApiController.ApiType apiType in System.Enum.GetValues(typeof(DebugApiController.ApiType)))
			{
				//全てのテストメソッドから再帰させないようにスキップ
				if (apiType == DebugApiController.ApiType.All)
				{
					continue;
				}

				executeApi(apiType);
			}

			// Once this is restored, a later Item run on its own chains into Unit again.
			doRelationApi = true;
		}

	
		/// <summary>
		/// バトル関連API
		/// </summary>
		private static void executeApiBattle()
		{
			// GetUtcOffset is given the current local time, so the offset includes daylight saving
			// when it applies. For example, a zone nine hours ahead with no daylight saving yields
			// 09:00:00.
			System.TimeZone zone = System.TimeZone.CurrentTimeZone;
            System.TimeSpan offset = zone.GetUtcOffset(System.DateTime.Now);
            
			display(string.Format("StandardName: {0}", zone.StandardName));
			display(string.Format("DaylightName: {0}", zone.DaylightName));
			display(string.Format("UTCオフセット: {0}", offset));
			// DateTime.Now is read again here, separately from the read used for the offset, so
			// the two times can differ slightly.
			display(string.Format("端末時刻: {0}", System.DateTime.Now));
			
			SystemDataService.GetServerTime((res) =>
			{
				// This overwrites the app-wide current time with the server value as a side effect
				// of the debug call.
				AppUtilty.Now = res.serverTime;
				// Both values are printed just after the assignment, so the line shows the
				// response value next to what AppUtilty.Now reads back.
				display(string.Format("サーバー時間: {0} AppUtilty.Now: {1}", res.serverTime, AppUtilty.Now));
				// The local zone, offset and time were captured before the request, so the log
				// shows the device state at the time the request was sent.
				Debug.LogFormat("TimeZone: {0} {1} {2} {3}", zone.StandardName, zone.DaylightName, offset, DateTime.Now);
			});
		}

		/// <summary>
		/// ギルド関連API
		/// </summary>
		private static void executeApiGuild()
		{
			// The shared text and buffer are passed in so that guild output joins the same
			// display.
			DebugGuildUnitTestLogic.ExecuteApiGuild(progressingText, sb);
		}

		/// <summary>
		/// アイテム関連API
		/// </summary>
		private static void executeApiItem()
		{
			// Each callback is created once and cached in a static field, so repeated runs pass
			// the same delegate instance.
			if (onGetUserItemData == null)
			{
				// Only the userId of the first record is shown, which confirms the request came
				// back but not its size.
				onGetUserItemData = (res) =>
				{
					// Index 0 throws if the returned list is empty. The same holds for the
					// description readouts below.
					display(string.Format("ユーザーアイテム取得完了：uid = {0}", res.userItemDataList[0].userId));
				};
			}

			// The callback is always set before the request is issued, because the service
			// receives the field's current value.
			ItemService.GetUserItemData(onGetUserItemData);

			if (onGetItemMst == null)
			{
				onGetItemMst = (res) =>
				{
					// This shows the length of the master list and no contents.
					display(string.Format("アイテムマスタ取得件数 = {0}", res.itemMstList.Length));
				};
			}

			ItemService.GetItemMst(onGetItemMst);

			// Item also runs the Unit calls when picked alone; this is skipped when All is
			// running.
			if (doRelationApi)
			{
				// Because executeApiUnit is called directly, its full set of Unit requests follows
				// the two Item requests.
				executeApiUnit();
			}
		}

		/// <summary>
		/// プレイヤー関連API
		/// </summary>
		private static void executeApiPlayer()
		{
			// Nothing is sent to the server here, and nothing goes to the on-screen text; the
			// Player group only writes to the log.
			ValbeTec.StaticUnityLoggerT<Debug>.Log("ExecuteApi: Player");
		}

		/// <summary>
		/// ユニット関連API
		/// </summary>
		private static void executeApiUnit()
		{
			// The 29 requests below follow the same pattern: make sure the callback exists, then
			// issue the call. Most callbacks show a list length. The five ability masters, from
			// trap durability through break, show the first row's description instead.
			if (onGetUnitMst == null)
			{
				onGetUnitMst = (res) =>
				{
					display(string.Format("ユニットマスタ件数: {0}", res.unitMstList.Length));
				};
			}

			// All requests in this method are issued one after another without waiting, so their
			// lines can appear in any arrival order.
			UnitService.GetUnitMst(onGetUnitMst);

			if (onGetUnitSkillMst == null)
			{
				onGetUnitSkillMst = (res) =>
				{
					display(string.Format("ユニットスキルマスタ件数: {0}", res.unitSkillMstList.Length));
				};
			}

			UnitService.GetUnitSkillMst(onGetUnitSkillMst);

			if (onGetUnitAbilitySetMst == null)
			{
				onGetUnitAbilitySetMst = (res) =>
				{
					display(string.Format("ユニットアビリティセットマスタ件数: {0}", res.unitAbilitySetMstList.Length));
				};
			}

			UnitService.GetUnitAbilitySetMst(onGetUnitAbilitySetMst);

			if (onGetUnitAbilityTrapDurabilityMst == null)
			{
				onGetUnitAbilityTrapDurabilityMst = (res) =>
				{
					// This shows the description text of the first row as a sample, not a count.
					display(string.Format("トラップ耐性: {0}", res.unitAbilityTrapDurabilityMstList[0].description));
				};
			}

			UnitService.GetUnitAbilityTrapDurabilityMst(onGetUnitAbilityTrapDurabilityMst);

			if (onGetUnitAbilityTrapAttackMst == null)
			{
				onGetUnitAbilityTrapAttackMst = (res) =>
				{
					display(string.Format("トラップアタック: {0}", res.unitAbilityTrapAttackMstList[0].description));
				};
			}

			UnitService.GetUnitAbilityTrapAttackMst(onGetUnitAbilityTrapAttackMst);

			if (onGetUnitAbilityElementAttackMst == null)
			{
				onGetUnitAbilityElementAttackMst = (res) =>
				{
					display(string.Format("攻撃属性補正: {0}", res.unitAbilityElementAttackMstList[0].description));
				};
			}

			UnitService.GetUnitAbilityElementAttackMst(onGetUnitAbilityElementAttackMst);

			if (onGetUnitAbilityElementDefenseMst == null)
			{
				onGetUnitAbilityElementDefenseMst = (res) =>
				{
					display(string.Format("防御属性補正: {0}", res.unitAbilityElementDefenseMstList[0].description));
				};
			}

			UnitService.GetUnitAbilityElementDefenseMst(onGetUnitAbilityElementDefenseMst);

			if (onGetUnitAbilityBreakMst == null)
			{
				onGetUnitAbilityBreakMst = (res) =>
				{
					display(string.Format("破壊力: {0}", res.unitAbilityBreakMstList[0].description));
				};
			}

			UnitService.GetUnitAbilityBreakMst(onGetUnitAbilityBreakMst);

			if (onGetUnitEvolutionMst == null)
			{
				onGetUnitEvolutionMst = (res) =>
				{
					display(string.Format("進化マスタ取得件数: {0}", res.unitEvolutionMstList.Length));
				};
			}
		
			UnitService.GetUnitEvolutionMst(onGetUnitEvolutionMst);

			if (onGetUnitEvolutionMaterialMst == null)
			{
				onGetUnitEvolutionMaterialMst = (res) =>
				{
					display(string.Format("進化素材マスタ取得件数: {0}", res.unitEvolutionMaterialMstList.Length));
				};
			}
		
			UnitService.GetUnitEvolutionMaterialMst(onGetUnitEvolutionMaterialMst);

			if (onGetUnitSaleMst == null)
			{
				onGetUnitSaleMst = (res) =>
				{
					display(string.Format("ユニット売却マスタ取得件数: {0}", res.unitSaleMstList.Length));
				};
			}
		
			UnitService.GetUnitSaleMst(onGetUnitSaleMst);

			if (onGetUnitLevelMst == null)
			{
				onGetUnitLevelMst = (res) =>
				{
					display(string.Format("ユニットレベルマスタ取得件数: {0}", res.unitLevelMstList.Length));
				};
			}

			UnitService.GetUnitLevelMst(onGetUnitLevelMst);

			if (onGetUnitMergeGoldMst == null)
			{
				onGetUnitMergeGoldMst = (res) =>
				{
					display(string.Format("強化消費ゴールド管理マスタ取得件数: {0}", res.unitMergeGoldMstList.Length));
				};
			}
		
			UnitService.GetUnitMergeGoldMst(onGetUnitMergeGoldMst);

			if (onGetSkillLevelMst == null)
			{
				onGetSkillLevelMst = (res) =>
				{
					display(string.Format("必殺技レベルマスタ取得件数: {0}", res.skillLevelMstList.Length));
				};
			}
		
			UnitService.GetSkillLevelMst(onGetSkillLevelMst);

			if (onGetMergeUnitExpMst == null)
			{
				onGetMergeUnitExpMst = (res) =>
				{
					display(string.Format("強化ユニット素材経験値マスタ取得件数: {0}", res.mergeUnitExpMstList.Length));
				};
			}

			UnitService.GetMergeUnitExpMst(onGetMergeUnitExpMst);

			if (onGetMergeUnitExpItemMst == null)
			{
				onGetMergeUnitExpItemMst = (res) =>
				{
					display(string.Format("強化アイテム素材経験値マスタ取得件数: {0}", res.mergeUnitExpItemMstList.Length));
				};
			}

			UnitService.GetMergeUnitExpItemMst(onGetMergeUnitExpItemMst);

			if (onGetMergeSkillExpMst == null)
			{
				onGetMergeSkillExpMst = (res) =>
				{
					display(string.Format("必殺技強化獲得経験値マスタ取得件数: {0}", res.mergeSkillExpMstList.Length));
				};
			}

			UnitService.GetMergeSkillExpMst(onGetMergeSkillExpMst);

			if (onGetMergeSkillExpItemMst == null)
			{
				onGetMergeSkillExpItemMst = (res) =>
				{
					display(string.Format("必殺技アイテム強化獲得経験値マスタ取得件数: {0}", res.mergeSkillExpItemMstList.Length));
				};
			}

			UnitService.GetMergeSkillExpItemMst(onGetMergeSkillExpItemMst);

			if (onGetMergeLuckMst == null)
			{
				onGetMergeLuckMst = (res) =>
				{
					display(string.Format("ラック強化加算値マスタ(ユニット)取得件数: {0}", res.mergeLuckMstList.Length));
				};
			}

			UnitService.GetMergeLuckMst(onGetMergeLuckMst);

			if (onGetMergeLuckItemMst == null)
			{
				onGetMergeLuckItemMst = (res) =>
				{
					display(string.Format("ラック強化加算値マスタ(アイテム)取得件数: {0}", res.mergeLuckItemMstList.Length));
				};
			}

			UnitService.GetMergeLuckItemMst(onGetMergeLuckItemMst);

			if (onGetMergeTasuMst == null)
			{
				onGetMergeTasuMst = (res) =>
				{
					display(string.Format("タス強化加算値マスタ取得件数: {0}", res.mergeTasuMstList.Length));
				};
			}

			UnitService.GetMergeTasuMst(onGetMergeTasuMst);

			if (onGetUserUnitDataUnitId == null)
			{
				onGetUserUnitDataUnitId = (res) =>
				{
					display(string.Format("ユーザーユニット取得件数: {0}", res.userUnitDataList.Length));
				};
			}

			// Only a callback is passed, so which user units are returned is decided inside
			// UnitService.
			UnitService.GetUserUnitDataUnitId(onGetUserUnitDataUnitId);

			if (onGetUnitVoiceMst == null)
			{
				onGetUnitVoiceMst = (res) =>
				{
					display(string.Format("ユニットボイスマスタ取得件数: {0}", res.unitVoiceMstList.Length));
				};
			}

			UnitService.GetUnitVoiceMst(onGetUnitVoiceMst);

			if (onGetUnitVoiceSetMst == null)
			{
				onGetUnitVoiceSetMst = (res) =>
				{
					display(string.Format("ユニットボイスセットマスタ取得件数: {0}", res.unitVoiceSetMstList.Length));
				};
			}

			UnitService.GetUnitVoiceSetMst(onGetUnitVoiceSetMst);

			if (onGetUnitDeckMainData == null)
			{
				onGetUnitDeckMainData = (res) =>
				{
					display(string.Format("編成メインユニットマスタ取得件数: {0}", res.unitDeckMainDataList.Length));
				};
			}

			// The main and sub deck reads are issued before the two register calls in this method.
			UnitService.GetUnitDeckMainData(onGetUnitDeckMainData);

			if (onGetUnitDeckSubData == null)
			{
				onGetUnitDeckSubData = (res) =>
				{
					display(string.Format("編成サブユニットマスタ取得件数: {0}", res.unitDeckSubDataList.Length));
				};
			}

			UnitService.GetUnitDeckSubData(onGetUnitDeckSubData);

			if (onRegistMainUnitDeck == null)
			{
				onRegistMainUnitDeck = (res) =>
				{
					display(string.Format("メインユニット登録件数: {0}", res.unitDeckMainDataList.Length));
				};
			}

			// This call registers deck data rather than only reading it, so running Unit or All
			// can change server state.
			UnitService.RegistMainUnitDeck(onRegistMainUnitDeck);

			if (onRegistSubUnitDeck == null)
			{
				onRegistSubUnitDeck = (res) =>
				{
					display(string.Format("サブユニット件数: {0}", res.unitDeckSubDataList.Length));
				};
			}

			// Like the main deck call above, this sends a registration. Its callback prints the
			// length of the sub deck list in the response.
			UnitService.RegistSubUnitDeck(onRegistSubUnitDeck);

			if (onGetUnitCommonMstRes == null)
			{
				onGetUnitCommonMstRes = (res) =>
				{
					display(string.Format("ユニット設定: {0}", res.unitCommonMstList.Length));
				};
			}

			// This is the last request of the Unit group; its callback shows the length of the
			// common master list.
			UnitService.GetUnitCommonMst(onGetUnitCommonMstRes);
		}

		/// <summary>
		/// ユーザー関連API
		/// </summary>
		private static void executeApiUser()
		{
			if (onGetUserDataOwn == null)
			{
				onGetUserDataOwn = (res) =>
				{
					// The name comes from the response, while the userId comes from app-wide state
					// in AppUtilty and not from the response.
					display(string.Format("ユーザー名前: {0}, userId: {1}", res.userDataRecord.name, AppUtilty.UserId));
				};
			}

			UserService.GetUserDataOwn(onGetUserDataOwn);
		}

		/// <summary>
		/// プレゼントボックス関連API
		/// </summary>
		private static void executeApiPresentBox()
		{
			// A user id of 0 is always sent here.
			long userId = 0;

			if (onGetPresentDataSelect == null)
			{
				onGetPresentDataSelect = (res) =>
				{
					display(string.Format("プレゼントデータ取得件数: {0}", res.presentDataRecordList.Length));
				};
			}

			// The present list's length is shown, so an empty response shows 0.
			PresentService.GetNewPresentData(userId, onGetPresentDataSelect);
		}

		/// <summary>
		/// サウンド関連API
		/// </summary>
		private static void executeApiSound()
		{
			if (onGetSoundMainMst == null)
			{
				onGetSoundMainMst = (res) =>
				{
					display(string.Format("サウンドメインマスタ件数: {0}", res.soundMainMstList.Length));
				};
			}

			// The two sound requests are independent, and either line may appear first.
			SoundService.GetSoundMainMst(onGetSoundMainMst);

			if (onGetSoundBattleMst == null)
			{
				onGetSoundBattleMst = (res) =>
				{
					display(string.Format("サウンドバトルマスタ件数: {0}", res.soundBattleMstList.Length));
				};
			}

			SoundService.GetSoundBattleMst(onGetSoundBattleMst);
		}

		/// <summary>
		/// バトルリザルト関連API
		/// </summary>
		private static void executeApiBattleResult()
		{
			// These are fixed sample rows for two users (userId 1 and 2) with each field scaled by
			// (i+1). For example, user 2 gets count 4 and maxRtt 8, and avgRtt is the only float
			// field.
			var battleDataId = 1;

			//送信データ作成
			var sendDataList = new List<BattlePhotonRttStatsDataRecord>();
			// i takes the values 0 and 1, so the multipliers are 1 and 2. For example, avgRtt is
			// 5.0 and then 10.0, and outUnreliable is 15 and then 30.
			for (var i = 0; i < 2; i++)
			{
				var dataRecord = new BattlePhotonRttStatsDataRecord();
				// Both rows carry the same battleDataId, so they describe two users in the same
				// battle.
				dataRecord.battleDataId = battleDataId;
				dataRecord.userId = i + 1;
				dataRecord.count = (i + 1) * 2;
				dataRecord.minRtt = (i + 1) * 3;
				dataRecord.maxRtt = (i + 1) * 4;
				dataRecord.avgRtt = (i + 1) * 5.0f;
				dataRecord.variance = (i + 1) * 6;
				dataRecord.resentReliable = (i + 1) * 7;
				dataRecord.inControl = (i + 1) * 8;
				dataRecord.inFragment = (i + 1) * 9;
				dataRecord.inReliable = (i + 1) * 10;
				dataRecord.inUnreliable = (i + 1) * 11;
				dataRecord.outControl = (i + 1) * 12;
				dataRecord.outFragment = (i + 1) * 13;
				dataRecord.outReliable = (i + 1) * 14;
				dataRecord.outUnreliable = (i + 1) * 15;
				sendDataList.Add(dataRecord);
			}
			// Assigning the list to records passes the same List instance, not a copy.
			var records = sendDataList;

			if (onStatsCreateRes == null)
			{
				// The callback is cached like the others, so repeated BattleResult runs reuse it.
				onStatsCreateRes = (res) =>
				{
					// Only the success flag is logged; nothing goes to the on-screen text.
					ValbeTec.StaticUnityLoggerT<Debug>.Log(res.isSuccess);
				};
			}

			// Both sample rows are sent together in one request. The result appears only in the
			// log, so the on-screen text gets no line for this group.
			BattleService.CreateBattlePhotonStatsData(records, onStatsCreateRes);
		}
	}
}
