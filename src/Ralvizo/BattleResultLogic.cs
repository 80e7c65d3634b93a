using System;
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using System.Text;
using System.Security.Cryptography;
using UnityEngine;

namespace Ralvizo
{
	/// <summary>
	/// 戦闘結果
	/// </summary>
	public static class BattleResultLogic
	{
		public static readonly string HASH_KEY = string.Empty;
		// 戦闘ID
		public static int battleDataId;
		#region API: GetBattleDataForResultCheck

		/// <summary>
		/// バトルデータを取得する
		/// </summary>
		/// <param name="battleDataId">バトルID</param>
		public static IEnumerator GetBattleDataForResultCheck(int battleDataId)
		{
			int apiCount = 1;
			BattleResultSelectReq request = new BattleResultSelectReq();
			request.battleDataId = battleDataId;

			// バトルデータの取得
			BattleService.GetBattleData(request, (BattleDataSelectRes res) =>
			{
				// 戦闘結果にバトルデータをセットする
				BattleResultDataEntity.SetBattleData(res.battleDataRecord);
				apiCount -= 1;
			});

			while (apiCount > 0) yield return null;
		}
		#endregion

		#region API: GetLastMultiBattleValid
		public static IEnumerator GetLastMultiBattleValid(int battleDataId)
		{
			int apiCount = 1;
			BattleResultSelectReq request = new BattleResultSelectReq();
			request.battleDataId = battleDataId;

			// マルチ(ガチ)の直前のマルチ(フリー)のバトルデータが有効かどうか取得
			BattleService.IsLastMultiBattleValid(request, (BattleIsLastMultiBattleValidRes res) =>
			{
				// 戦闘結果に直前のバトルデータが有効かどうかをセットする
				BattleResultDataEntity.SetIsLastMultiBattleValid(res.isValid);
				apiCount -= 1;
			});

			while (apiCount > 0) yield return null;
		}
		#endregion

		#region API: GetBattleData

		/// <summary>
		/// バトルデータを取得する
		/// </summary>
		/// <param name="battleDataId">バトルID</param>
		public static IEnumerator GetBattleData(int battleDataId)
		{
			int apiCount = 5;
			BattleResultSelectReq request = new BattleResultSelectReq();
			request.battleDataId = battleDataId;

			// ユーザーデータの取得
			BattleService.GetUserDataOwn((UserDataOwnRes res) =>
			{
				// 戦闘結果にユーザーデータをセットする
				BattleResultDataEntity.SetUserDataRecord(res.userDataRecord);
				apiCount -= 1;
			});

			// バトルデータの取得
			BattleService.GetBattleData(request, (BattleDataSelectRes res) =>
			{
				// 戦闘結果にバトルデータをセットする
				BattleResultDataEntity.SetBattleData(res.battleDataRecord);

				// マスターデータの取得
				BattleDataAccess access = new BattleDataAccess();
				BattleResultDataEntity.SetBattleMst(access.GetBattleMst(res.battleDataRecord.battleMstId));

				if (res.battleDataRecord.matchType == MatchType.Solo)
				{
					BattleResultDataEntity.SetBattleSoloMst(access.GetBattleSoloMst(BattleResultDataEntity.BattleData.battleMstId));
				}

				apiCount -= 1;
			});

			// バトルユーザデータの取得
			BattleService.GetBattleUserData(request, (BattleUserDataRes res) =>
			{
				// 戦闘結果にバトルユーザデータをセットする
				BattleResultDataEntity.SetBattleUserDataRecordList(res.battleUserDataList);
				apiCount -= 1;
			});

			// バトルユーザユニットデータの取得
			BattleService.GetBattleUserUnitData(request, (BattleUserUnitDataRes res) =>
			{
				// 戦闘結果にバトルユーザユニットデータをセットする
				BattleResultDataEntity.SetBattleUserUnitDataRecordList(res.battleUserUnitDataList);
				apiCount -= 1;
			});

			// バトルユーザ成長データの取得
			BattleService.GetBattleUserCareerData((BattleUserCareerDataRes res) =>
			{
				apiCount -= 1;
			});

			while (apiCount > 0) yield return null;
		}
		#endregion

		#region API: GetBattleResultFreeMatchTeamBattle

		/// <summary>
		/// 「フリーマッチ(チームバトル)」の戦闘結果取得
		/// </summary>
		/// <param name="battleDataId">バトルID</param>
		public static IEnumerator GetBattleResultFreeMatchTeamBattle(int battleDataId)
		{
			int apiCount = 6 + 1;
			BattleResultSelectReq request = new BattleResultSelectReq();
			request.battleDataId = battleDataId;

			// バトルチームデータの取得
			BattleService.GetBattleResultTeamData(request, (BattleResultTeamDataSelectRes res) =>
			{
				// 戦闘結果にバトルユーザ詳細データをセットする
				BattleResultDataEntity.SetBattleResultTeamDataRecord(res.battleResultTeamDataList);
				apiCount -= 1;
			});

			// バトル結果ユーザデータの取得
			BattleService.GetBattleResultUserData(request, (BattleResultUserDataSelectRes res) =>
			{
				// 戦闘結果にバトルユーザ詳細データをセットする
				BattleResultDataEntity.SetBattleResultUserDataRecord(res.battleResultUserDataList);
				apiCount -= 1;
			});

			// バトル結果ユーザ詳細データの取得
			BattleService.GetBattleResultUserDetailData(request, (BattleResultUserDetailDataSelectRes res) =>
			{
				// 戦闘結果にバトルユーザ詳細データをセットする
				BattleResultDataEntity.SetBattleResultUserDetailDataRecord(res.battleResultUserDetailDataList);
				apiCount -= 1;
			});

			// 報酬情報の取得
			BattleService.GetBattleResultRewardData(request, (BattleResultRewardItemDataSelectRes res) =>
			{
				// 戦闘結果にユーザーデータをセットする
				BattleResultDataEntity.SetBattleResultRewardDataRecord(res.battleResultRewardItemDataList);
				apiCount -= 1;
			});

			// 報酬追加情報の取得
			BattleService.GetBattleResultRewardItemExData(request, (BattleResultRewardItemExDataSelectRes res) =>
			{
				// 戦闘結果にユーザーデータをセットする
				BattleResultDataEntity.SetBattleResultRewardItemExDataRecord(res.battleResultRewardItemExDataList);
				apiCount -= 1;
			});

			// 戦闘順位履歴の取得
			BattleService.GetBattleUserRankLog(request, (BattleUserRankLogSelectRes res) =>
			{
				BattleResultDataEntity.SetBattleUserRankLogRecord(res.battleUserRankLog);
				apiCount -= 1;
			});

			// 初回限定報酬情報の取得
			BattleService.GetBattleFirstRelationRewardData(request, (BattleFirstRelationRewardDataSelectRes res) =>
			{
				BattleResultDataEntity.SetBattleFirstRelationRewardDataRecord(res.battleFirstRelationRewardDataList);
				apiCount -= 1;
			});

			while (apiCount > 0) yield return null;
		}
		#endregion

		#region API: GetBattleResultFreeMatchBattleRoyal

		/// <summary>
		/// 「フリーマッチ(バトルロイヤル)」の戦闘結果取得
		/// </summary>
		/// <param name="battleDataId">バトルID</param>
		public static IEnumerator GetBattleResultFreeMatchBattleRoyal(int battleDataId)
		{
			int apiCount = 5 + 1;
			BattleResultSelectReq request = new BattleResultSelectReq();
			request.battleDataId = battleDataId;

			// バトル結果ユーザデータの取得
			BattleService.GetBattleResultUserData(request, (BattleResultUserDataSelectRes res) =>
			{
				// 戦闘結果にバトルユーザ詳細データをセットする
				BattleResultDataEntity.SetBattleResultUserDataRecord(res.battleResultUserDataList);
				apiCount -= 1;
			});

			// バトル結果ユーザ詳細データの取得
			BattleService.GetBattleResultUserDetailData(request, (BattleResultUserDetailDataSelectRes res) =>
			{
				// 戦闘結果にバトルユーザ詳細データをセットする
				BattleResultDataEntity.SetBattleResultUserDetailDataRecord(res.battleResultUserDetailDataList);
				apiCount -= 1;
			});

			// 報酬情報の取得
			BattleService.GetBattleResultRewardData(request, (BattleResultRewardItemDataSelectRes res) =>
			{
				// 戦闘結果にユーザーデータをセットする
				BattleResultDataEntity.SetBattleResultRewardDataRecord(res.battleResultRewardItemDataList);
				apiCount -= 1;
			});

			// 報酬追加情報の取得
			BattleService.GetBattleResultRewardItemExData(request, (BattleResultRewardItemExDataSelectRes res) =>
			{
				// 戦闘結果にユーザーデータをセットする
				BattleResultDataEntity.SetBattleResultRewardItemExDataRecord(res.battleResultRewardItemExDataList);
				apiCount -= 1;
			});

			// 戦闘順位履歴の取得
			BattleService.GetBattleUserRankLog(request, (BattleUserRankLogSelectRes res) =>
			{
				BattleResultDataEntity.SetBattleUserRankLogRecord(res.battleUserRankLog);
				apiCount -= 1;
			});

			// 初回限定報酬情報の取得
			BattleService.GetBattleFirstRelationRewardData(request, (BattleFirstRelationRewardDataSelectRes res) =>
			{
				BattleResultDataEntity.SetBattleFirstRelationRewardDataRecord(res.battleFirstRelationRewardDataList);
				apiCount -= 1;
			});

			while (apiCount > 0) yield return null;
		}
		#endregion

		#region API: GetBattleResultDataColosseumBattleRoyalEvent

		/// <summary>
		/// 「コロシアム-イベント報酬有り(バトルロイヤル)」の戦闘結果取得
		/// </summary>
		/// <param name="battleDataId">バトルID</param>
		public static IEnumerator GetBattleResultDataColosseumBattleRoyalEvent(int battleDataId)
		{
			int apiCount = 7;
			BattleResultSelectReq request = new BattleResultSelectReq();
			request.battleDataId = battleDataId;

			// バトル結果ユーザデータの取得
			BattleService.GetBattleResultUserData(request, (BattleResultUserDataSelectRes res) =>
			{
				// 戦闘結果にバトルユーザデータをセットする
				BattleResultDataEntity.SetBattleResultUserDataRecord(res.battleResultUserDataList);

				// バトルロイヤルでも不足しているチームデータをセットしておく
				BattleResultDataEntity.SetBattleResultTeamDataRecord(getConvertBattleResultUserDataToTeamData(res.battleResultUserDataList.ToList()).ToArray());

				apiCount -= 1;
			});

			// バトル結果ユーザ詳細データの取得
			BattleService.GetBattleResultUserDetailData(request, (BattleResultUserDetailDataSelectRes res) =>
			{
				// 戦闘結果にバトルユーザ詳細データをセットする
				BattleResultDataEntity.SetBattleResultUserDetailDataRecord(res.battleResultUserDetailDataList);
				apiCount -= 1;
			});

			// 報酬情報の取得
			BattleService.GetBattleResultRewardData(request, (BattleResultRewardItemDataSelectRes res) =>
			{
				// 戦闘結果にユーザーデータをセットする
				BattleResultDataEntity.SetBattleResultRewardDataRecord(res.battleResultRewardItemDataList);
				apiCount -= 1;
			});

			// 報酬追加情報の取得
			BattleService.GetBattleResultRewardItemExData(request, (BattleResultRewardItemExDataSelectRes res) =>
			{
				// 戦闘結果にユーザーデータをセットする
				BattleResultDataEntity.SetBattleResultRewardItemExDataRecord(res.battleResultRewardItemExDataList);
				apiCount -= 1;
			});

			// 戦闘順位履歴の取得
			BattleService.GetBattleUserRankLog(request, (BattleUserRankLogSelectRes res) =>
			{
				// 戦闘結果に戦闘順位履歴をセットする
				BattleResultDataEntity.SetBattleUserRankLogRecord(res.battleUserRankLog);
				apiCount -= 1;
			});

			// コロシアム戦闘後のユーザー情報を取得する
			ColosseumService.GetColosseumUserDataAfterBattle((ColosseumAfterBattleUserDataRes res) =>
			{
				// 戦闘結果にコロシアム関連ユーザーデータをセットする
				BattleResultDataEntity.SetColosseumUserDataRecord(res.colosseumUserData, res.colosseumUserBattleLogData);
				apiCount -= 1;
			});

			// 初回限定報酬情報の取得
			BattleService.GetBattleFirstRelationRewardData(request, (BattleFirstRelationRewardDataSelectRes res) =>
			{
				BattleResultDataEntity.SetBattleFirstRelationRewardDataRecord(res.battleFirstRelationRewardDataList);
				apiCount -= 1;
			});

			while (apiCount > 0) yield return null;
		}
		#endregion

		#region API: GetBattleResultDataColosseumBattleRoyal

		/// <summary>
		/// 「コロシアム-イベント報酬無し(バトルロイヤル)」の戦闘結果取得
		/// </summary>
		/// <param name="battleDataId">バトルID</param>
		public static IEnumerator GetBattleResultDataColosseumBattleRoyal(int battleDataId)
		{
			int apiCount = 6;
			BattleResultSelectReq request = new BattleResultSelectReq();
			request.battleDataId = battleDataId;

			// バトル結果ユーザデータの取得
			BattleService.GetBattleResultUserData(request, (BattleResultUserDataSelectRes res) =>
			{
				// 戦闘結果にバトルユーザデータをセットする
				BattleResultDataEntity.SetBattleResultUserDataRecord(res.battleResultUserDataList);

				// バトルロイヤルでも不足しているチームデータをセットしておく
				BattleResultDataEntity.SetBattleResultTeamDataRecord(getConvertBattleResultUserDataToTeamData(res.battleResultUserDataList.ToList()).ToArray());

				apiCount -= 1;
			});

			// バトル結果ユーザ詳細データの取得
			BattleService.GetBattleResultUserDetailData(request, (BattleResultUserDetailDataSelectRes res) =>
			{
				// 戦闘結果にバトルユーザ詳細データをセットする
				BattleResultDataEntity.SetBattleResultUserDetailDataRecord(res.battleResultUserDetailDataList);
				apiCount -= 1;
			});

			BattleService.GetBattleResultRewardItemExData(request, (BattleResultRewardItemExDataSelectRes res) =>
			{
				// 戦闘結果にユーザーデータをセットする
				BattleResultDataEntity.SetBattleResultRewardItemExDataRecord(res.battleResultRewardItemExDataList);
				apiCount -= 1;
			});

			// 戦闘順位履歴の取得
			BattleService.GetBattleUserRankLog(request, (BattleUserRankLogSelectRes res) =>
			{
				// 戦闘結果に戦闘順位履歴をセットする
				BattleResultDataEntity.SetBattleUserRankLogRecord(res.battleUserRankLog);
				apiCount -= 1;
			});

			// コロシアム戦闘後のユーザー情報を取得する
			ColosseumService.GetColosseumUserDataAfterBattle((ColosseumAfterBattleUserDataRes res) =>
			{
				// 戦闘結果にコロシアム関連ユーザーデータをセットする
				BattleResultDataEntity.SetColosseumUserDataRecord(res.colosseumUserData, res.colosseumUserBattleLogData);
				apiCount -= 1;
			});

			// 初回限定報酬情報の取得
			BattleService.GetBattleFirstRelationRewardData(request, (BattleFirstRelationRewardDataSelectRes res) =>
			{
				BattleResultDataEntity.SetBattleFirstRelationRewardDataRecord(res.battleFirstRelationRewardDataList);
				apiCount -= 1;
			});

			while (apiCount > 0) yield return null;
		}
		#endregion

		#region API: GetBattleResultDataPrivateMatchTeamBattle

		/// <summary>
		/// 「プライベートマッチ(チームバトル)」の戦闘結果取得
		/// </summary>
		/// <param name="battleDataId">バトルID</param>
		public static IEnumerator GetBattleResultDataPrivateMatchTeamBattle(int battleDataId)
		{
			int apiCount = 4;
			BattleResultSelectReq request = new BattleResultSelectReq();
			request.battleDataId = battleDataId;

			// バトルチームデータの取得
			BattleService.GetBattleResultTeamData(request, (BattleResultTeamDataSelectRes res) =>
			{
				// 戦闘結果にバトルユーザ詳細データをセットする
				BattleResultDataEntity.SetBattleResultTeamDataRecord(res.battleResultTeamDataList);
				apiCount -= 1;
			});

			// バトル結果ユーザデータの取得
			BattleService.GetBattleResultUserData(request, (BattleResultUserDataSelectRes res) =>
			{
				// 戦闘結果にバトルユーザ詳細データをセットする
				BattleResultDataEntity.SetBattleResultUserDataRecord(res.battleResultUserDataList);
				apiCount -= 1;
			});

			// バトル結果ユーザ詳細データの取得
			BattleService.GetBattleResultUserDetailData(request, (BattleResultUserDetailDataSelectRes res) =>
			{
				// 戦闘結果にバトルユーザ詳細データをセットする
				BattleResultDataEntity.SetBattleResultUserDetailDataRecord(res.battleResultUserDetailDataList);
				apiCount -= 1;
			});

			// 初回限定報酬情報の取得
			BattleService.GetBattleFirstRelationRewardData(request, (BattleFirstRelationRewardDataSelectRes res) =>
			{
				BattleResultDataEntity.SetBattleFirstRelationRewardDataRecord(res.battleFirstRelationRewardDataList);
				apiCount -= 1;
			});

			while (apiCount > 0) yield return null;
		}
		#endregion

		#region API: GetBattleResultDataPrivateBattleRoyal

		/// <summary>
		/// 「プライベートマッチ(BattleRoyal)」の戦闘結果取得
		/// </summary>
		/// <param name="battleDataId">バトルID</param>
		public static IEnumerator GetBattleResultDataPrivateBattleRoyal(int battleDataId)
		{
			int apiCount = 3;
			BattleResultSelectReq request = new BattleResultSelectReq();
			request.battleDataId = battleDataId;

			// バトル結果ユーザデータの取得
			BattleService.GetBattleResultUserData(request, (BattleResultUserDataSelectRes res) =>
			{
				// 戦闘結果にバトルユーザ詳細データをセットする
				BattleResultDataEntity.SetBattleResultUserDataRecord(res.battleResultUserDataList);

				// バトルロイヤルでも不足しているチームデータをセットしておく
				BattleResultDataEntity.SetBattleResultTeamDataRecord(getConvertBattleResultUserDataToTeamData(res.battleResultUserDataList.ToList()).ToArray());

				apiCount -= 1;
			});

			// バトル結果ユーザ詳細データの取得
			BattleService.GetBattleResultUserDetailData(request, (BattleResultUserDetailDataSelectRes res) =>
			{
				// 戦闘結果にバトルユーザ詳細データをセットする
				BattleResultDataEntity.SetBattleResultUserDetailDataRecord(res.battleResultUserDetailDataList);
				apiCount -= 1;
			});

			// 初回限定報酬情報の取得
			BattleService.GetBattleFirstRelationRewardData(request, (BattleFirstRelationRewardDataSelectRes res) =>
			{
				BattleResultDataEntity.SetBattleFirstRelationRewardDataRecord(res.battleFirstRelationRewardDataList);
				apiCount -= 1;
			});
			
			while (apiCount > 0) yield return null;
		}
		#endregion

		#region API: GetBattleResultDataSoloBattle

		/// <summary>
		/// 「ソロバトル」の戦闘結果取得
		/// </summary>
		/// <param name="battleDataId">バトルID</param>
		public static IEnumerator GetBattleResultDataSoloBattle(int battleDataId)
		{
			int apiCount = 4;
			BattleResultSelectReq request = new BattleResultSelectReq();
			request.battleDataId = battleDataId;

			// バトルチームデータの取得
			BattleService.GetBattleResultTeamData(request, (BattleResultTeamDataSelectRes res) =>
			{
				// 戦闘結果にバトルユーザ詳細データをセットする
				BattleResultDataEntity.SetBattleResultTeamDataRecord(res.battleResultTeamDataList);
				apiCount -= 1;
			});

			// バトル結果ユーザデータの取得
			BattleService.GetBattleResultUserData(request, (BattleResultUserDataSelectRes res) =>
			{
				// 戦闘結果にバトルユーザ詳細データをセットする
				BattleResultDataEntity.SetBattleResultUserDataRecord(res.battleResultUserDataList);
				apiCount -= 1;
			});

			// バトル結果ユーザ詳細データの取得
			BattleService.GetBattleResultUserDetailData(request, (BattleResultUserDetailDataSelectRes res) =>
			{
				// 戦闘結果にバトルユーザ詳細データをセットする
				BattleResultDataEntity.SetBattleResultUserDetailDataRecord(res.battleResultUserDetailDataList);
				apiCount -= 1;
			});

			// バトル結果ソロユーザデータの取得
			BattleService.GetBattleResultSoloUserData(request, (BattleResultSoloUserDataSelectRes res) =>
			{
				// 戦闘結果にバトルユーザ詳細データをセットする
				BattleResultDataEntity.SetBattleResultSoloUserDataRecord(res.battleResultSoloUserData);
				apiCount -= 1;
			});
			
			while (apiCount > 0) yield return null;
		}
		#endregion

		#region API: GetBattleResultFirstClearedRewardDataSoloBattle

		/// <summary>
		/// 「ソロバトル(初回クリア報酬あり)」の戦闘結果取得
		/// </summary>
		/// <param name="battleDataId">バトルID</param>
		public static IEnumerator GetBattleResultFirstClearedRewardDataSoloBattle(int battleDataId)
		{
			int apiCount = 4;
			BattleResultSelectReq request = new BattleResultSelectReq();
			request.battleDataId = battleDataId;

			// バトル結果ソロバトル初回クリア報酬データの取得
			BattleService.GetBattleResultSoloFirstClearedRewardData(request, (BattleResultSoloFirstClearRewardDataRes res) =>
			{
				// 戦闘結果にバトルユーザ詳細データをセットする
				BattleResultDataEntity.SetBattleResultSoloFirstClearRewardDataRecord(res.battleResultSoloFirstClearRewardDataRecord);
				BattleResultDataEntity.SetBattleResultSoloCategoryClearRewardDataRecord(res.battleResultSoloCategoryClearRewardDataRecord);
				apiCount -= 1;
			});

			// 報酬情報の取得
			BattleService.GetBattleResultRewardData(request, (BattleResultRewardItemDataSelectRes res) =>
			{
				// 戦闘結果にユーザーデータをセットする
				BattleResultDataEntity.SetBattleResultRewardDataRecord(res.battleResultRewardItemDataList);
				apiCount -= 1;
			});

			// 報酬追加情報の取得
			BattleService.GetBattleResultRewardItemExData(request, (BattleResultRewardItemExDataSelectRes res) =>
			{
				// 戦闘結果にユーザーデータをセットする
				BattleResultDataEntity.SetBattleResultRewardItemExDataRecord(res.battleResultRewardItemExDataList);
				apiCount -= 1;
			});

			// 戦闘順位履歴の取得
			BattleService.GetBattleUserRankLog(request, (BattleUserRankLogSelectRes res) =>
			{
				// 戦闘結果に戦闘順位履歴をセットする
				BattleResultDataEntity.SetBattleUserRankLogRecord(res.battleUserRankLog);
				apiCount -= 1;
			});

			while (apiCount > 0) yield return null;
		}
		#endregion

		#region API: GetBattleResultClearedRewardDataSoloBattle

		/// <summary>
		/// 「ソロバトル(初回クリア報酬なし)」の戦闘結果取得
		/// </summary>
		/// <param name="battleDataId">バトルID</param>
		public static IEnumerator GetBattleResultClearedRewardDataSoloBattle(int battleDataId)
		{
			int apiCount = 3;
			BattleResultSelectReq request = new BattleResultSelectReq();
			request.battleDataId = battleDataId;

			// 報酬情報の取得
			BattleService.GetBattleResultRewardData(request, (BattleResultRewardItemDataSelectRes res) =>
			{
				// 戦闘結果にユーザーデータをセットする
				BattleResultDataEntity.SetBattleResultRewardDataRecord(res.battleResultRewardItemDataList);
				apiCount -= 1;
			});

			// 報酬追加情報の取得
			BattleService.GetBattleResultRewardItemExData(request, (BattleResultRewardItemExDataSelectRes res) =>
			{
				// 戦闘結果にユーザーデータをセットする
				BattleResultDataEntity.SetBattleResultRewardItemExDataRecord(res.battleResultRewardItemExDataList);
				apiCount -= 1;
			});

			// 戦闘順位履歴の取得
			BattleService.GetBattleUserRankLog(request, (BattleUserRankLogSelectRes res) =>
			{
				// 戦闘結果に戦闘順位履歴をセットする
				BattleResultDataEntity.SetBattleUserRankLogRecord(res.battleUserRankLog);
				apiCount -= 1;
			});

			while (apiCount > 0) yield return null;
		}
		#endregion

		#region API: GetBattleResultFriendInfo

		/// <summary>
		/// 一緒に戦闘に参加したフレンドの情報を取得する
		/// </summary>
		/// <param name="battleDataId">バトルID</param>
		public static IEnumerator GetBattleResultFriendInfo(int battleDataId, MonoBehaviour monoBehaviour)
		{
			foreach (BattleUserDataRecord user in BattleResultDataEntity.BattleUserDataRecordList.FindAll(user => user.userId != AppUtilty.UserId))
			{
				yield return monoBehaviour.StartCoroutine(getBattleResultFriendInfo(battleDataId, user.userId, BattleResultDataEntity.BattleUserUnitDataRecordList.First(u => u.userId == user.userId).userUnitDataId));
			}
		}

		/// <summary>
		/// 一緒に戦闘に参加したフレンドの情報を取得する
		/// </summary>
		/// <param name="battleDataId">バトルID</param>
		private static IEnumerator getBattleResultFriendInfo(int battleDataId, int userId, long userUnitId)
		{
			int apiCount = 1;

			// バトル結果フレンド情報の取得
			BattleService.GetBattleResultFriendInfoData(battleDataId, userId, userUnitId, (BattleResultFriendInfoDataSelectRes res) =>
			{
				// 戦闘結果にバトル結果フレンド情報をセットする
				BattleResultDataEntity.SetBattleResultFriendInfoList(res);
				apiCount -= 1;
			});
	
			while (apiCount > 0) yield return null;
		}
		#endregion

		#region API: GetUserGuideStep
		public static IEnumerator GetUserGuideStep(int matchType)
		{
			int apiCount = 1;
			bool isGuideBattle = false;
	
			// ユーザーガイドデータを取得するバトルかどうか判断する
			if (matchType == MatchType.Solo)
			{
				// チュートリアルが終了している かつ 現在はSHOP開放中である
				isGuideBattle = needGetUserGuideStepDataAfterSoloBattle();
			} else {
				isGuideBattle = needGetUserGuideStepDataAfterOnlineBattle();
			}

			if (isGuideBattle == true) {
				// ユーザーガイドデータの取得
				GuideStepService.getUserGuideStepData((GetUserGuideStepDataRes res) =>
				{
					apiCount -= 1;
				});
			} else {
				apiCount -= 1;
			}

			while (apiCount > 0) yield return null;
		}
		#endregion

		#region API: UpdateBattleResultData

		/// <summary>
		/// 戦闘結果「個人データ」を登録し、バトルデータの戦闘終了済みフラグを更新する
		/// </summary>
		/// <param name="battleDataId">バトルID</param>
		/// <param name="playerList">ユーザーのプレイヤーリスト</param>
		public static IEnumerator UpdateBattleResultData(int battleDataId, List<PlayerModel> playerList)
		{
			int apiCount = 3;
			// 戦闘結果「個人データ」を登録
			List<BattleResultUserDataRecord> battleResultUserDataList = getBattleResultUserDataList(battleDataId, playerList);
			BattleService.CreateBattleResultUserData(battleDataId, battleResultUserDataList, (BattleResultDataCreateRes res) =>
			{
				apiCount -= 1;
			});

			// 戦闘結果「個人データ詳細」を登録
			List<BattleResultUserDetailDataRecord> battleResultUserDetailDataList = getBattleResultUserDetailDataList(battleDataId, playerList);
			BattleService.CreateBattleResultUserDetailData(battleDataId, battleResultUserDetailDataList, (BattleResultDataCreateRes res) =>
			{
				apiCount -= 1;
			});

			// バトルデータの戦闘終了済みフラグを更新
			BattleService.UpdateBattleData(BattleStatus.BattleEnd, (BattleDataUpdateRes res) =>
			{
				apiCount -= 1;
			});

			while (apiCount > 0) yield return null;
		}
		#endregion

		#region API: UpdateBattleResultTeamData

		/// <summary>
		/// 戦闘結果「チーム」を登録
		/// </summary>
		/// <param name="battleDataId">バトルID</param>
		/// <param name="playerList">ユーザーのプレイヤーリスト</param>
		/// <param name="winTeamId">勝ったチームのID</param>
		public static IEnumerator UpdateBattleResultTeamData(int battleDataId, List<PlayerModel> playerList, int winTeamId)
		{
			int apiCount = 1;

			// 戦闘結果「チーム」を登録
			List<BattleResultTeamDataRecord> battleResultTeamDataList = getBattleResultTeamDataList(battleDataId, winTeamId, playerList);
			BattleService.CreateBattleResultTeamData(battleDataId, battleResultTeamDataList, (BattleResultDataCreateRes res) =>
			{
				apiCount -= 1;
			});

			// チームデータが登録されている印をつける
			PhotonRoomContext.SetHasUpdatedBattleResult(BattleResultUpdateState.TeamData);

			while (apiCount > 0) yield return null;
		}
		#endregion

		#region API: UpdateBattleResultSoloData

		/// <summary>
		/// 戦闘結果「ソロ」を登録
		/// </summary>
		/// <param name="battleDataId">バトルID</param>
		/// <param name="player">プレイヤー</param>
		/// <param name="spentTime">クリア時間</param>
		/// <param name="isCleared">クリアフラグ</param>
		public static IEnumerator UpdateBattleResultSoloData(int battleDataId, PlayerModel player, int spentTime, bool isCleared)
		{
			int apiCount = 1;

			// 戦闘結果「ソロ」を登録
			BattleResultSoloUserDataRecord battleResultSoloUserData = getBattleResultSoloUserData(battleDataId, player, spentTime, isCleared);
			BattleService.CreateBattleResultSoloUserData(battleDataId, battleResultSoloUserData, (BattleResultSoloUserDataCreateRes res) =>
			{
				// レスポンスは何も必要としないので、何もしない
				apiCount -= 1;
			});

			while (apiCount > 0) yield return null;
		}
		#endregion
		
		#region API: UpdateBattlePhotonStats

		/// <summary>
		/// 戦闘結果「ユーザーが利用したネットワーク状況データ」を登録する
		/// </summary>
		/// <param name="battleDataId">バトルID</param>
		/// <param name="photonPlayerList">Photonプレイヤーリスト</param>
		public static IEnumerator UpdateBattlePhotonStats(
			MonoBehaviour monoBehaviour, int battleDataId, PhotonPlayer[] photonPlayerList)
		{
			List<BattlePhotonRttStatsDataRecord> photonRttStatsList = new List<BattlePhotonRttStatsDataRecord>();

			Action<List<BattlePhotonRttStatsDataRecord>> callback = (list) =>
			{
				photonRttStatsList = list;
			};

			// Photonから各ユーザーの統計データを取得する
			yield return monoBehaviour.StartCoroutine(getPhotonRttStatsList(battleDataId, photonPlayerList, callback));

			int apiCount = 1;

			BattleService.CreateBattlePhotonStatsData(photonRttStatsList, (BattlePhotonRttStatsCreateRes res) =>
			{
				apiCount -= 1;
			});

			while (apiCount > 0) yield return null;
		}
		#endregion

		#region API: PushQuestEndLogger

		/// <summary>
		/// クエスト終了をサーバーに記録する
		/// </summary>
		/// <param name="battleDataId">バトルID</param>
		public static IEnumerator PushQuestEndLogger(int battleDataId)
		{
			int apiCount = 1;
			// クエスト終了を記録する
			BattleService.PushQuestEndLogger(battleDataId, (BattleDataUpdateRes res) =>
			{
				apiCount -= 1;
			});

			while (apiCount > 0) yield return null;
		}
		#endregion

		/// <summary>
		/// 戦闘結果「チーム」リストを取得
		/// </summary>
		/// <param name="battleDataId">バトルID</param>
		/// <param name="winTeamId">勝ったチームのID</param>
		/// <param name="playerModelList">プレイヤーモデルリスト</param>
		/// <returns>戦闘結果チームデータリスト</returns>
		private static List<BattleResultTeamDataRecord> getBattleResultTeamDataList(int battleDataId, int winTeamId, List<PlayerModel> playerModelList)
		{
			PlayerModel myPlayer = PlayerController.Instance.MyPlayer;

			List<BattleResultTeamDataRecord> battleResultTeamDataList = new List<BattleResultTeamDataRecord>();

			foreach (IGrouping<int, PlayerModel> data in playerModelList.GroupBy(player => player.TeamId))
			{
				BattleResultTeamDataRecord battleResultTeamData = new BattleResultTeamDataRecord();
				battleResultTeamData.battleDataId = battleDataId;
				battleResultTeamData.teamId = data.Key;
				battleResultTeamData.point = (data.Key != myPlayer.TeamId) ? myPlayer.TeamPoint.OpponentTeamPoint : myPlayer.TeamPoint.AllyTeamPoint;
				battleResultTeamData.remainStock = (data.Key != myPlayer.TeamId) ? myPlayer.TeamPoint.OpponentTeamRemainStock : myPlayer.TeamPoint.AllyTeamRemainStock;
				battleResultTeamDataList.Add(battleResultTeamData);
			}
			return battleResultTeamDataList;
		}

		/// <summary>
		/// 戦闘結果「個人データ」リストを取得
		/// </summary>
		/// <param name="battleDataId">バトルID</param>
		/// <param name="playerModelList">プレイヤーモデルリスト</param>
		/// <returns>戦闘結果個人データリスト</returns>
		private static List<BattleResultUserDataRecord> getBattleResultUserDataList(int battleDataId, List<PlayerModel> playerModelList)
		{
			List<BattleResultUserDataRecord> battleResultUserDataList = new List<BattleResultUserDataRecord>();

			foreach (PlayerModel player in playerModelList)
			{
				BattleResultUserDataRecord battleResultUserData = new BattleResultUserDataRecord();
				battleResultUserData.battleDataId = battleDataId;
				battleResultUserData.userId = player.UserId;
				battleResultUserData.teamId = player.TeamId;
				battleResultUserData.point = player.PlayerPoint.TotalPoint;
				battleResultUserData.killCount = player.PlayerPoint.KillCount;
				battleResultUserData.beKilledCount = player.PlayerPoint.BeKilledList.Sum(entity => entity.Value);
				battleResultUserData.suicideCount = player.PlayerPoint.SuicideCount;
				battleResultUserData.damagePoint = player.PlayerPoint.DamagePoint;
				battleResultUserData.damageLoss = player.PlayerPoint.BeDamagedPoint;
				battleResultUserData.connectStatus = (int)getConnectStatus(player);
				battleResultUserData.memoryFalsification = getMemoryFalsification(player);

				battleResultUserDataList.Add(battleResultUserData);
			}

			return battleResultUserDataList;
		}

		/// <summary>
		/// 戦闘結果「ソロ」データを取得
		/// </summary>
		/// <param name="battleDataId">バトルID</param>
		/// <param name="player">プレイヤー</param>
		/// <param name="spentTime">クリア時間</param>
		/// <param name="isCleared">クリアフラグ</param>
		/// <returns>戦闘結果「ソロ」データ</returns>
		private static BattleResultSoloUserDataRecord getBattleResultSoloUserData(int battleDataId, PlayerModel player, int spentTime, bool isCleared)
		{
			BattleResultSoloUserDataRecord battleResultSoloUserData = new BattleResultSoloUserDataRecord();
			battleResultSoloUserData.battleDataId = battleDataId;
			battleResultSoloUserData.userId = player.UserId;
			battleResultSoloUserData.spentTime = spentTime;
			battleResultSoloUserData.killCount = player.PlayerPoint.KillCount;
			battleResultSoloUserData.beKilledCount = player.PlayerPoint.BeKilledCount;
			battleResultSoloUserData.damagePoint = player.PlayerPoint.DamagePoint;
			battleResultSoloUserData.isCleared = isCleared;
			battleResultSoloUserData.memoryFalsification = getMemoryFalsification(player);
			return battleResultSoloUserData;
		}

		/// <summary>
		/// 戦闘結果「個人詳細データ」リストを取得
		/// </summary>
		/// <param name="battleDataId">バトルID</param>
		/// <param name="playerList">プレイヤーモデルリスト</param>
		/// <returns>戦闘結果個人詳細データリスト</returns>
		private static List<BattleResultUserDetailDataRecord> getBattleResultUserDetailDataList(int battleDataId, List<PlayerModel> playerList)
		{
			List<BattleResultUserDetailDataRecord> battleResultUserDetailDataList = new List<BattleResultUserDetailDataRecord>();

			foreach (PlayerModel player in playerList)
			{
				foreach (PlayerModel enemyPlayer in playerList.Where(p => p.TeamId != player.TeamId).ToList())
				{
					BattleResultUserDetailDataRecord battleResultUserDetailData = new BattleResultUserDetailDataRecord();
					battleResultUserDetailData.battleDataId = battleDataId;
					battleResultUserDetailData.userId = player.UserId;
					battleResultUserDetailData.enemyUserId = enemyPlayer.UserId;
					battleResultUserDetailData.killCount = player.PlayerPoint.KillList.Where(entity => entity.UserId == enemyPlayer.UserId).FirstOrDefault().Value;
					battleResultUserDetailDataList.Add(battleResultUserDetailData);
				}
			}

			return battleResultUserDetailDataList;
		}

		private static List<BattleResultTeamDataRecord> getConvertBattleResultUserDataToTeamData(List<BattleResultUserDataRecord> battleResultUserDataList)
		{
			List<BattleResultTeamDataRecord> battleResultTeamDataList = new List<BattleResultTeamDataRecord>();

			foreach (BattleResultUserDataRecord battleResultUserDataRecord in battleResultUserDataList)
			{
				BattleResultTeamDataRecord battleResultTeamDataRecord = new BattleResultTeamDataRecord();
				battleResultTeamDataRecord.battleDataId = battleResultUserDataRecord.battleDataId;
				battleResultTeamDataRecord.point = battleResultUserDataRecord.point;
				battleResultTeamDataRecord.result = battleResultUserDataRecord.rank;
				battleResultTeamDataRecord.teamId = battleResultUserDataRecord.teamId;

				battleResultTeamDataList.Add(battleResultTeamDataRecord);
			}

			return battleResultTeamDataList;
		}
		#region common
		/// <summary>
		/// 戦闘結果表示に利用するUIを取得する
		/// </summary>
		/// <returns>どの戦闘結果表示に利用するUIか</returns>
		public static BattleResultViewType GetBattleResultViewType()
		{
			// ソロか
			if (BattleResultDataEntity.BattleData.matchType == MatchType.Solo)
			{
				if (BattleResultDataEntity.BattleSoloMst.clearGoal == true)
				{// 居なくなるゆくさきクエスト
					if (BattleResultDataEntity.BattleResultSoloUserData.isFirstCleared == true)
					{// 初めてクリアした
						return BattleResultViewType.SoloGoalBattleFirstClear;
					}
					else if (BattleResultDataEntity.BattleResultSoloUserData.isCleared == true)
					{// すでにクリアしている
						return BattleResultViewType.SoloGoalBattleClear;
					}
					else
					{// クリアしていない
						return BattleResultViewType.SoloGoalBattleFail;
					}
				}
				else if (BattleRuleTypeExt.IsTeamBattleRule((BattleRuleType)BattleResultDataEntity.BattleData.ruleType) == true)
				{// ソロ対戦（チーム戦）
					if (BattleResultDataEntity.BattleResultSoloUserData.isFirstCleared == true)
					{// 初めてクリアした
						return BattleResultViewType.SoloTeamBattleFirstClear;
					}
					else if (BattleResultDataEntity.BattleResultSoloUserData.isCleared == true)
					{// すでにクリアしている
						return BattleResultViewType.SoloTeamBattleClear;
					}
					else
					{// クリアしていない
						return BattleResultViewType.SoloTeamBattleFail;
					}
				}
				else if ((BattleRuleType)BattleResultDataEntity.BattleData.ruleType == BattleRuleType.BattleRoyal)
				{// ソロ対戦（バトルロイヤル）
					if (BattleResultDataEntity.BattleResultSoloUserData.isFirstCleared == true)
					{// 初めてクリアした
						return BattleResultViewType.SoloBattleRoyalFirstClear;
					}
					else if (BattleResultDataEntity.BattleResultSoloUserData.isCleared == true)
					{// すでにクリアしている
						return BattleResultViewType.SoloBattleRoyalClear;
					}
					else
					{// クリアしていない
						return BattleResultViewType.SoloBattleRoyalFail;
					}
				}
				else
				{ // シングルバトル
					if (BattleResultDataEntity.BattleResultSoloUserData.isFirstCleared == true)
					{// 初めてクリアした
						return BattleResultViewType.SoloFirstClear;
					}
					else if (BattleResultDataEntity.BattleResultSoloUserData.isCleared == true)
					{// すでにクリアしている
						return BattleResultViewType.SoloClear;
					}
					else
					{// クリアしていない
						return BattleResultViewType.SoloFail;
					}
				}
			}
			else if (BattleResultDataEntity.BattleData.matchType == MatchType.Lan ||
					BattleResultDataEntity.BattleData.matchType == MatchType.Private)   // プライベートマッチ
			{
				if (BattleRuleTypeExt.IsTeamBattleRule((BattleRuleType)BattleResultDataEntity.BattleData.ruleType) == true)
				{// チームバトル
					return BattleResultViewType.PrivateTeamBattle;
				}
				else
				{// バトルロイヤル
					return BattleResultViewType.PrivateBattleRoyal;
				}
			}
			else
			{
				if (BattleResultDataEntity.BattleData.format == (int)BattleFormat.Free)
				{// フリーマッチ
					if (BattleRuleTypeExt.IsTeamBattleRule((BattleRuleType)BattleResultDataEntity.BattleData.ruleType) == true)
					{// チームバトル
						return BattleResultViewType.FreeBattle;
					}
					else
					{// バトルロイヤル
						return BattleResultViewType.FreeBattleRoyal;
					}
				}
				else
				{
					if (BattleResultDataEntity.BattleMst.battleRewardMstId > 0)
					{// コロシアムイベント
						return BattleResultViewType.ColosseumEventBattle;
					}
					else
					{// コロシアム通常報酬
						return BattleResultViewType.ColosseumNormalBattle;
					}
				}
			}
		}
		#endregion
		#region BattlePhotonStat
		/// <summary>
		/// Photonネットワークリストを取得する
		/// </summary>
		/// <param name="battleDataId">バトルID</param>
		/// <param name="photonPlayerList">Photonプレイヤーリスト</param>
		/// <param name="callback">コールバック</param>
		/// <returns>Photonネットワークリスト</returns>
		private static IEnumerator getPhotonRttStatsList(
			int battleDataId, PhotonPlayer[] photonPlayerList,
			Action<List<BattlePhotonRttStatsDataRecord>> callback)
		{
			List<BattlePhotonRttStatsDataRecord> photonRttStatsList = new List<BattlePhotonRttStatsDataRecord>();

			bool existsPhotonStats = false;

			// Photonの統計データが全て取得できるのを待つ
			while (existsPhotonStats == false)
			{
				existsPhotonStats = true;
				foreach (PhotonPlayer photonPlayer in photonPlayerList)
				{
					PhotonPlayerContext context = new PhotonPlayerContext(photonPlayer);
					existsPhotonStats &= (context.PhotonRttStats != null);
				}

				if (existsPhotonStats == false) yield return null;
			}

			foreach (PhotonPlayer photonPlayer in photonPlayerList)
			{
				PhotonPlayerContext context = new PhotonPlayerContext(photonPlayer);

				if (context == null) continue;

				BattlePhotonRttStatsDataRecord record = new BattlePhotonRttStatsDataRecord();
				record.battleDataId = battleDataId;
				record.userId = context.PhotonRttStats.UserId;
				record.isMasterClient = photonPlayer.isMasterClient;
				record.reachability = (int)context.InternetReachability;
				record.count = context.PhotonRttStats.Count;
				record.minRtt = context.PhotonRttStats.MinRtt;
				record.maxRtt = context.PhotonRttStats.MaxRtt;
				record.avgRtt = context.PhotonRttStats.AvgRtt;
				record.variance = context.PhotonRttStats.Variance;
				record.resentReliable = context.PhotonRttStats.ResentReliable;
				record.inControl = context.PhotonRttStats.InControl;
				record.inFragment = context.PhotonRttStats.InFragment;
				record.inReliable = context.PhotonRttStats.InReliable;
				record.inUnreliable = context.PhotonRttStats.InUnreliable;
				record.outControl = context.PhotonRttStats.OutControl;
				record.outFragment = context.PhotonRttStats.OutFragment;
				record.outReliable = context.PhotonRttStats.OutReliable;
				record.outUnreliable = context.PhotonRttStats.OutUnreliable;

				photonRttStatsList.Add(record);
			}

			callback(photonRttStatsList);
		}

		/// <summary>
		/// プレイヤーの接続状態データ取得
		/// </summary>
		private static BattleConnectStatusType getConnectStatus(PlayerModel player)
		{
			bool isDisconnected = PhotonRoomContext.DisconnectPlayerList.Any(userId => userId == player.UserId);
			bool isReconnected = PhotonRoomContext.ReconnectPlayerList.Any(userId => userId == player.UserId);
#if ENABLE_VALBETEC
			ValbeTec.StaticUnityLoggerT<Debug>.LogFormat("Player: {0} Disconnect: {1} Reconnect: {2}", player.UserName, isDisconnected, isReconnected);
#endif
			if (isReconnected)
				return BattleConnectStatusType.Reconnect;

			if (isDisconnected)
				return BattleConnectStatusType.Disconnect;

			return BattleConnectStatusType.Normal;
		}
		/// <summary>
		/// メモリ改ざん検知データ取得
		/// </summary>
		private static bool getMemoryFalsification(PlayerModel player)
		{
			return player.MemoryDetection.ChecFalsificationPlayer();
		}
		#endregion
		#region Hash
		/// <summary>
		/// 戦闘結果「個人戦」のチェックサム
		/// </summary>
		public static string GetCheckSumResultUserData(BattleResultUserDataCreateReq request)
		{
			long seed = 0;

			seed += request.battleDataId;
			seed += request.battleResultUserDataList.Sum(data => data.point);

			return convertToHash(seed);
		}

		/// <summary>
		/// 戦闘結果「個人戦詳細」のチェックサム
		/// </summary>
		public static string GetCheckSumResultUserDetailData(BattleResultUserDetailDataCreateReq request)
		{
			long seed = 0;

			seed += request.battleDataId;
			seed += request.battleResultUserDetailDataList.Sum(data => data.enemyUserId);
			seed += request.battleResultUserDetailDataList.Sum(data => data.killCount);

			return convertToHash(seed);
		}

		/// <summary>
		/// 戦闘結果「団体戦」のチェックサム
		/// </summary>
		public static string GetCheckSumResultTeamData(BattleResultTeamDataCreateReq request)
		{
			long seed = 0;

			seed += request.battleDataId;
			seed += request.battleResultTeamDataList.Sum(data => data.point);

			return convertToHash(seed);
		}

		public static string GetCheckSumResultSoloData(BattleResultSoloUserDataCreateReq request)
		{
			long seed = 0;

			seed += request.battleDataId;
			seed += request.battleResultSoloUserData.killCount;
			seed += request.battleResultSoloUserData.damagePoint;
			seed += request.battleResultSoloUserData.spentTime;
			seed += Convert.ToInt32(request.battleResultSoloUserData.isCleared);

			return convertToHash(seed);
		}

		private static string convertToHash(long seed)
		{
			UTF8Encoding encoding = new UTF8Encoding();
			byte[] message = encoding.GetBytes(seed.ToString());
			byte[] keyByte = encoding.GetBytes(HASH_KEY);
			HMACSHA256 hmac = new HMACSHA256(keyByte);
			byte[] hash = hmac.ComputeHash(message);

			string hashStr = string.Empty;
			foreach (var b in hash) {
				hashStr += string.Format ("{0,0:x2}", b);
			}
			return hashStr;
		}
		#endregion

		/// <summary>
		/// 戦闘結果に遷移/遷移してきた時の処理
		/// </summary>
		/// <param name="nowPageNo">ページ番号</param>
		public static void SetNowResultPage(int nowPageNo)
		{
			// 現在表示しているページ番号を更新する
			NowResultPageNo = nowPageNo;
		}

		/// <summary>
		/// 現在表示している戦闘結果画面のページ番号を参照する
		/// </summary>
		public static int NowResultPageNo { get; private set; }


		/// <summary>
		/// どのチュートリアル演出をすればいいかの取得
		/// </summary>
		/// <returns>チュートリアル演出ステップ</returns>
		public static BattleTutorialStepType GetBattleTutorialStepType()
		{
			// ソロバトルマスタが取ってこれなかったら、設定エラーかクエストであるが、何もしない
			if (BattleResultDataEntity.BattleSoloMst == null)
			{
				return BattleTutorialStepType.None;
			}

			// チュートリアルタイプは100倍は、演出時間を表現するため、儀仗100倍で表現します
			return (BattleTutorialStepType)(BattleResultDataEntity.BattleSoloMst.tutorialType * 100);
		}

		// Solo Battleでクリアしたかどうか判定する
		public static bool IsSoloClear(BattleResultViewType battleResultViewType)
		{
			// ソロバトルで勝利(FirstClear)しているか
			if (battleResultViewType == BattleResultViewType.SoloFirstClear) return true;
			// ソロバトルで勝利(Clear)しているか
			if (battleResultViewType == BattleResultViewType.SoloClear) return true;
			// 居なくなるゆくさきバトルで勝利(SoloGoalBattleFirstClear)しているか
			if (battleResultViewType == BattleResultViewType.SoloGoalBattleFirstClear) return true;
			// 居なくなるゆくさきバトルで勝利(SoloGoalBattleClear)しているか
			if (battleResultViewType == BattleResultViewType.SoloGoalBattleClear) return true;
			// ソロ対戦（チーム戦）で初めてクリアしたか
			if (battleResultViewType == BattleResultViewType.SoloTeamBattleFirstClear) return true;
			// ソロ対戦（チーム戦）でクリアしているか
			if (battleResultViewType == BattleResultViewType.SoloTeamBattleClear) return true;
			// ソロ対戦（バトルロイヤル）で初めてクリアしたか
			if (battleResultViewType == BattleResultViewType.SoloBattleRoyalFirstClear) return true;
			// ソロ対戦（バトルロイヤル）でクリアしているか
			if (battleResultViewType == BattleResultViewType.SoloBattleRoyalClear) return true;

			return false;
		}

		/// <summary>
		/// Solo Battleで初回クリアしたかどうか判定する
		/// </summary>
		public static bool IsSoloFirstClear(BattleResultViewType battleResultViewType)
		{
			// ソロバトルで初めてクリアしたか
			if (battleResultViewType == BattleResultViewType.SoloFirstClear) return true;
			// 居なくなるゆくさきバトルで初めてクリアしたか
			if (battleResultViewType == BattleResultViewType.SoloGoalBattleFirstClear) return true;
			// ソロ対戦（チーム戦）で初めてクリアしたか
			if (battleResultViewType == BattleResultViewType.SoloTeamBattleFirstClear) return true;
			// ソロ対戦（バトルロイヤル）で初めてクリアしたか
			if (battleResultViewType == BattleResultViewType.SoloBattleRoyalFirstClear) return true;

			return false;
		}

		/// <summary>
		/// プレイヤーの実績解除
		/// </summary>
		public static void Achievement(BattleResultViewType battleResultViewType)
		{
			// 戦闘結果表示に利用するUIの種類で分岐
			switch (battleResultViewType)
			{
				case BattleResultViewType.FreeBattle:
				{// フリーマッチ (チームバトル)
					AchievementLogic.AchievementRank();
					AchievementLogic.AchievementFreeBattle();
					break;
				}
				case BattleResultViewType.FreeBattleRoyal:
				case BattleResultViewType.ColosseumNormalBattle:
				{// フリーマッチ (バトルロイヤル)
					AchievementLogic.AchievementRank();
					AchievementLogic.AchievementColosseumBattle();
					break;
				}
				case BattleResultViewType.ColosseumEventBattle:
				{// コロシアムイベントバトル
					AchievementLogic.AchievementRank();
					AchievementLogic.AchievementColosseumBattle();
					break;
				}
				case BattleResultViewType.SoloFirstClear:
				case BattleResultViewType.SoloClear:
				case BattleResultViewType.SoloGoalBattleFirstClear:
				case BattleResultViewType.SoloGoalBattleClear:
				case BattleResultViewType.SoloTeamBattleFirstClear:
				case BattleResultViewType.SoloTeamBattleClear:
				case BattleResultViewType.SoloBattleRoyalFirstClear:
				case BattleResultViewType.SoloBattleRoyalClear:
				{// ソロバトル
					AchievementLogic.AchievementRank();
					AchievementLogic.AchievementTutorialQuest();
					AchievementLogic.AchievementQuest();
					break;
				}
			}
		}

		public static ElementType GetSoloCategoryElementId(int battleSoloMstId)
		{
			return (ElementType)(int.Parse(battleSoloMstId.ToString().Substring(0, 1)));
		}

		public static string GetCategoryName(int battleSoloMstId)
		{
			BattleDataAccess battleDataAccess = new BattleDataAccess();
			var battleSoloMst = battleDataAccess.GetBattleSoloMst(battleSoloMstId);
			int categoryId = battleSoloMst.categoryId;

			return battleDataAccess.GetBattleSoloCategoryMstByCategoryId(categoryId).categoryName;
		}

		/// <summary>
		///ソロバトルの場合で、ユーザーガイドデータを取得するかどうか判断
		/// </summary>
		private static bool needGetUserGuideStepDataAfterSoloBattle()
		{
			// チュートリアルが終了している場合。ショップ購入後ガイダンスを表示させるためにここで取得する。
			if (BattleResultDataEntity.BattleSoloMst.tutorialType != 0 &&
				BattleEntryLogic.IsAllTutorialBattleCleared() == true) {

				return true;
			}

			return false;
		}

		/// <summary>
		///オンラインバトルの場合で、ユーザーガイドデータを取得するかどうか判断
		/// </summary>
		private static bool needGetUserGuideStepDataAfterOnlineBattle()
		{
			// ガチマッチの場合
			if (BattleResultDataEntity.BattleData.matchType == MatchType.Normal) {
				return true;
			}

			return false;
		}

		/// <summary>
		/// ソロバトルかつ、SHOP開放ガイド処理が必要なバトルかを判定する
		/// </summary>
		public static bool IsSoloGuideBattle(BattleResultViewType battleResultViewType)
		{
			switch (battleResultViewType) {
				case BattleResultViewType.SoloFirstClear:
				case BattleResultViewType.SoloGoalBattleFirstClear:
				case BattleResultViewType.SoloTeamBattleFirstClear:
				case BattleResultViewType.SoloBattleRoyalFirstClear:
					if (BattleResultDataEntity.BattleSoloMst.tutorialType != 0 && BattleEntryLogic.IsAllTutorialBattleCleared() == true) {
						return true;
					}
					break;
				default:
					break;
			}

			return false;
		}

		/// <summary>
		/// オンラインバトルだったかどうか判定する
		/// </summary>
		public static bool IsOnlineGuideBattle()
		{
			return needGetUserGuideStepDataAfterOnlineBattle();
		}
	}
}
