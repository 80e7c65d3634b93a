/*
 * Checks the player's saved progress against the achievement definitions built by AchievementModel
 * and reports each achievement whose condition is met to SocialUtility with the PROGRESS value.
 * AchievementAll runs five category checks in turn. Each check builds its own AchievementModel,
 * filters the entries by type, reads the matching user, quest, battle or colosseum record, and
 * compares it with each entry's condition. The checks share no state except PROGRESS, and when a
 * record they need is missing they end without reporting anything.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Ralvizo
{
	/// <summary>
	/// アチーブメント処理ロジック
	/// </summary>
	public static class AchievementLogic
	{
        /// <summary>
        /// アチーブメント処理の達成率
        /// </summary>
        public static double PROGRESS = 100;

		/// <summary>
		/// アチーブメント処理を全て呼び出す
		/// </summary>
		public static void AchievementAll()
		{
			// The checks run one after another, so if one throws, the remaining checks are not run
			// and reports already sent are not undone.
			AchievementRank ();
			AchievementTutorialQuest ();
            AchievementQuest();
			AchievementFreeBattle ();
            AchievementColosseumBattle();
		}

		/// <summary>
		/// アチーブメント処理 - ランク
		/// </summary>
		public static void AchievementRank()
		{
			// アチーブメント群を取得
			var model = new AchievementModel ();
			List<AchievementEntity> achievementEntities = model.AchievementEntityList
				.Where (data => data.achivementType == AchievementType.Rank)
				.ToList ();
			
			// ユーザの現在のランクが条件を満たしている場合は達成率を100%にする
			UserDataAccess userDataAccess = new UserDataAccess ();
			UserDataRecord userDataRecord = userDataAccess.GetUserData ();

            foreach (AchievementEntity achievementEntity in achievementEntities) {
                // The single user record fetched above serves every rank entry, and each threshold
                // the rank has reached is reported, not only the highest. At rank 35, the entries
                // with conditions 10, 20 and 30 are reported.
                if (userDataRecord.rank >= achievementEntity.condition) {
                    SocialUtility.Instance.ReportProgress(achievementEntity.achivementId, PROGRESS);
                }
			}
		}

		/// <summary>
		/// アチーブメント処理 - チュートリアルクエスト
		/// </summary>
		public static void AchievementTutorialQuest()
		{
			// チュートリアル用アチーブメント
			var model = new AchievementModel ();
			// AchievementEntity is a struct, so FirstOrDefault returns a default value rather than
			// null when no Tutorial entry exists. That value has condition 0 and a null id.
			AchievementEntity achievementEntity = model.AchievementEntityList
				.Where (data => data.achivementType == AchievementType.Tutorial)
				.FirstOrDefault ();

			// ユーザのクエスト履歴を取得
			BattleDataAccess battleDataAccess = new BattleDataAccess ();
			// Here the entry's condition is used as the solo battle master id of the quest to look
			// up, not as a count or rank.
			BattleSoloUserHistoryDataRecord battleSoloUserHistoryDataRecord = battleDataAccess.GetBattleSoloUserHistoryDataByBattleSoloMstId (achievementEntity.condition);

            if (battleSoloUserHistoryDataRecord == null) {
				// 履歴がない場合はアチーブメント対象外
				return;
			}

			// Only an isCleared value of exactly 1 counts as cleared. Any other value leaves the
			// achievement unreported.
			if (battleSoloUserHistoryDataRecord.isCleared == 1) {
				// アチーブメント達成
				SocialUtility.Instance.ReportProgress(achievementEntity.achivementId, PROGRESS);
			}
		}

        /// <summary>
        /// アチーブメント処理 - クエスト用
        /// </summary>
        public static void AchievementQuest()
        {
			// クエスト用アチーブメント群を取得
			var model = new AchievementModel ();
			List<AchievementEntity> achievementEntities = model.AchievementEntityList
				.Where (data => data.achivementType == AchievementType.SoloFire ||
					data.achivementType == AchievementType.SoloWater ||
					data.achivementType == AchievementType.SoloWind)
				.ToList ();

			// 対象のクエストのデータを取得
			BattleDataAccess battleDataAccess = new BattleDataAccess ();

            foreach (AchievementEntity achievementEntity in achievementEntities) {
				// 対象のクエストの履歴を取得
				BattleSoloUserHistoryDataRecord battleSoloUserHistoryDataRecord = battleDataAccess.GetBattleSoloUserHistoryDataByBattleSoloMstId (achievementEntity.condition);

                // A quest with no history is skipped with continue, so the remaining element
                // quests are still checked.
                if (battleSoloUserHistoryDataRecord == null) {
					// 対象のクエストの履歴がなかった場合は処理しない
					continue;
				}

				// クリアしていた場合に実績クリアにする
				if (battleSoloUserHistoryDataRecord.isCleared == 1) {
					SocialUtility.Instance.ReportProgress(achievementEntity.achivementId, PROGRESS);
				}
			}
        }

        /// <summary>
        /// アチーブメント処理 - フリーバトル
        /// </summary>
        public static void AchievementFreeBattle()
        {
			// フリーバトル用アチーブメント群を取得
			var model = new AchievementModel ();
			List<AchievementEntity> achievementEntities = model.AchievementEntityList
				.Where (data => data.achivementType == AchievementType.FreeBattle)
				.ToList ();

			// ユーザのバトル情報を取得
			BattleDataAccess battleDataAccess = new BattleDataAccess ();
			// One career record for the current user serves every free battle entry. With 30 free
			// plays, the entries with conditions 5 and 25 are reported.
			BattleUserCareerDataRecord battleUserCareerDataRecord = battleDataAccess.GetBattleUserCareerDataRecord (AppUtilty.UserId);

            if (battleUserCareerDataRecord == null) {
				// バトル情報がなかった場合は処理しない
				return;
			}

            foreach (AchievementEntity achievementEntity in achievementEntities) {
				// 対象のプレイ回数を満たしていた場合に実績クリアにする
				if (battleUserCareerDataRecord.freePlayCount >= achievementEntity.condition) {
					SocialUtility.Instance.ReportProgress(achievementEntity.achivementId, PROGRESS);
				}
			}
        }

        /// <summary>
        /// アチーブメント処理 - コロシアムバトル
        /// </summary>
        public static void AchievementColosseumBattle()
        {
			// コロシアムバトル用アチーブメント群を設定
			var model = new AchievementModel ();
			List<AchievementEntity> achievementEntities = model.AchievementEntityList
				.Where (data => data.achivementType == AchievementType.ColosseumBattle)
				.ToList ();

			// ユーザのコロシアム情報を取得
			BattleDataAccess battleDataAccess = new BattleDataAccess ();
			ColosseumDataAccess colosseumDataAccess = new ColosseumDataAccess ();
			ColosseumUserDataRecord colosseumUserDataRecord = colosseumDataAccess.GetColosseumUserData (AppUtilty.UserId);
			BattleUserCareerDataRecord battleUserCareerDataRecord = battleDataAccess.GetBattleUserCareerDataRecord (AppUtilty.UserId);

            // Both records are required because the count combines the colosseum play count with
            // the royal play count from the career record. If either record is missing, nothing is
            // reported.
            if (colosseumUserDataRecord == null || battleUserCareerDataRecord == null) {
                // コロシアム情報がなかった場合は処理しない
                return;
            }

            // Example: playCount 20 plus royalPlayCount 6 gives 26, which meets the conditions 5
            // and 25 but not 50.
            foreach (AchievementEntity achievementEntity in achievementEntities) {
                // 対象のプレイ回数を満たしていた場合に実績クリアにする
                if (colosseumUserDataRecord.playCount + battleUserCareerDataRecord.royalPlayCount >= achievementEntity.condition) {
                    SocialUtility.Instance.ReportProgress(achievementEntity.achivementId, PROGRESS);
                }
            }
        }
    }
}
