/*
 * Gathers the master data the online battle-entry page shows for the free match and the colosseum
 * match. Initialize fills the free entity, then the colosseum entity, and then loads the whole
 * item master list used by the reward popup. For each mode it takes the current battle, or the
 * guide battle for free during the guide battle. If there is none it falls back to the next
 * scheduled battle, and only when neither exists does it leave that mode's entity unset. For the
 * colosseum that last case also sets IsColosseumNonePlanned, so callers must check the flag before
 * reading ColosseumDataEntity.
 */
using System.Collections.Generic;


namespace Ralvizo
{
	/// <summary>
	/// Data holder with read-only properties. Its fields are written only inside this class, by
	/// Initialize and its helpers.
	/// </summary>
	public class BattleEntryOnlineRuleModel
	{
		// - field -
		// ==============================================================
		//! フリーマッチデータ
		private BattleTopEntity.BattleTopOnlineDataEntity		freeDataEntity;
		//! コロッセオマッチデータ
		private BattleTopEntity.BattleTopOnlineDataEntity		colosseumDataEntity;
		//! 個別対戦データ
		private BattleTopEntity.PrivateMatchScheduleEntity		privateMatchSchedule;
		//! コロッセオが開催未定か
		private bool											isColosseumNonePlanned;
		//! 全報酬分用
		private List<ItemMstRecord>								itemMstList;

		// - property -
		// ==============================================================
		//! フリーマッチデータ
		public BattleTopEntity.BattleTopOnlineDataEntity FreeDataEntity { get { return freeDataEntity; } }
		//! コロッセオマッチデータ
		public BattleTopEntity.BattleTopOnlineDataEntity ColosseumDataEntity { get { return colosseumDataEntity; } }
		//! 個別対戦データ
		public BattleTopEntity.PrivateMatchScheduleEntity PrivateMatchSchedule { get { return privateMatchSchedule; } }
		//! コロッセオが開催未定か
		public bool IsColosseumNonePlanned { get { return isColosseumNonePlanned; } }
		//! 全報酬分用
		public List<ItemMstRecord> ItemMstList { get { return itemMstList; } }

		// - method -
		// ==============================================================
		/**
		 * 初期化処理
		 */
		public void Initialize()
		{
			//! フリーマッチのバトルトップデータのセット
			setBattleTopOnlineDataEntity(BattleOnlineType.Free);
			//! クラスマッチのバトルトップデータのセット
			setBattleTopOnlineDataEntity(BattleOnlineType.Colosseum);



			//! ダイアログ用全報酬分マスタ取得
			this.setItemMstList();
		}

		/// <summary>
		/// ダイアログ用報酬リスト取得
		/// </summary>
		private void setItemMstList()
		{
			// Loads every item master record, not just this mode's rewards. The controller hands
			// this list to the reward popup together with a mode's full reward list.
			var itemMstAccess = new ItemMstAccess();
			itemMstList = itemMstAccess.GetAllList();
		}

		/// <summary>
		/// 個別対戦スケジュールEntityのセット
		/// </summary>
		private void setPrivateMatchScheduleEntity()
		{
			BattleDataAccess battleDataAccess = new BattleDataAccess();
			// Builds the private match schedule entity from the schedule master record that the
			// data access returns for the current time.
			PrivateMatchScheduleMstRecord privateMatchScheduleMstRecord = battleDataAccess.GetPrivateMatchScheduleMstByNow();
			privateMatchSchedule = new BattleTopEntity.PrivateMatchScheduleEntity(privateMatchScheduleMstRecord);
		}

		/// <summary>
		/// バトルトップ用データのオンライン専用Entityのセット
		/// </summary>
		private void setBattleTopOnlineDataEntity(BattleOnlineType battleType)
		{
			//! 開催状況 : ひとまず開催中で定義
			var isOpenStatus = BattleOpenStatus.Opening;
			
			// バトルマスタ取得
			// ==============================================================
			//! バトルマスタ情報
			BattleMstRecord battleMstRecord;

			//! 現在のバトルマスタを取得
			if ( battleType == BattleOnlineType.Free && BattleEntryLogic.IsGuideBattle()){
				//! ガイドバトルを取得
				battleMstRecord = RalvizoSingletonMonoBehaviour<BattleEntryCommonModel>.Instance.GetOnlineGuideBattleMst();
			}else{
				//! ガイドバトル以外を取得
				battleMstRecord = RalvizoSingletonMonoBehaviour<BattleEntryCommonModel>.Instance.GetOnlineBattleMst(battleType);
			}

			//! 表示対象のデータがなかった場合
			if (battleMstRecord == null){
				//! 次回のデータがあるかを確認する
				battleMstRecord = RalvizoSingletonMonoBehaviour<BattleEntryCommonModel>.Instance.GetOnlineNextBattleMst(battleType);

				//! 次回データなければ開催未定
				if (battleMstRecord == null)
				{
					isOpenStatus = BattleOpenStatus.NonePlanned;
				}
				else
				{
					// Example: a colosseum with no current battle but a next one on the schedule
					// ends as CommingSoon, and its entity is built from the next battle's records.
					// With neither battle it is NonePlanned.
					isOpenStatus = BattleOpenStatus.CommingSoon;
				}
			}

			// Past this check battleMstRecord is never null, since NonePlanned is the only status
			// reached with a null record and it returns here.
			if (isOpenStatus == BattleOpenStatus.NonePlanned)
			{
				// Set only for the colosseum; the free match entity is also left null when this
				// path is taken for it.
				if (battleType == BattleOnlineType.Colosseum)
				{
					// Within one model instance this flag only ever goes from false to true.
					isColosseumNonePlanned = true;
				}
				return;
			}

			//! ステージマスタ情報
			var stageMstRecord = RalvizoSingletonMonoBehaviour<BattleEntryCommonModel>.Instance.GetStageMst(battleMstRecord.stageMstId);
			//! バトル報酬マスタ
			var battleRewardMstRecord = RalvizoSingletonMonoBehaviour<BattleEntryCommonModel>.Instance.GetBattleRewardMst(battleMstRecord.battleRewardMstId);
			//! 報酬確率マスタ
			var battleRewardProbabilityMstRecordList = RalvizoSingletonMonoBehaviour<BattleEntryCommonModel>.Instance.GetBattleRewardProbabilityMstListAll(battleMstRecord.battleRewardMstId);
			//! トラップ優先度マスタ
			var stageTrapPriorityMstRecordList = RalvizoSingletonMonoBehaviour<BattleEntryCommonModel>.Instance.GetStageTrapPriorityMstList(battleMstRecord.stageMstId);
			//! 支配バトルCPUユニットマスタ情報
			var battleConquestCpuUnitMstRecordList = new List<BattleConquestCpuUnitMstRecord>();
			// CPU unit data is read only for Conquest rules; other rules get an empty
			// list, not null.
			if (battleMstRecord.ruleType == (int)BattleRuleType.Conquest)
			{
				battleConquestCpuUnitMstRecordList = RalvizoSingletonMonoBehaviour<BattleEntryCommonModel>.Instance.GetBattleConquestCpuUnitMstRecordList(battleMstRecord.battleMstId);
			}

			// A battleType other than Free or Colosseum fetches all the records but stores
			// nothing.
			if (battleType == BattleOnlineType.Free)
			{
				//! オンライン用のデータを作成
				freeDataEntity = new BattleTopEntity.BattleTopOnlineDataEntity(isOpenStatus, battleMstRecord, stageMstRecord, battleRewardMstRecord, battleRewardProbabilityMstRecordList, stageTrapPriorityMstRecordList, battleConquestCpuUnitMstRecordList);
			}
			else if (battleType == BattleOnlineType.Colosseum)
			{
				//! オンライン用のデータを作成
				colosseumDataEntity = new BattleTopEntity.BattleTopOnlineDataEntity(isOpenStatus, battleMstRecord, stageMstRecord, battleRewardMstRecord, battleRewardProbabilityMstRecordList, stageTrapPriorityMstRecordList, battleConquestCpuUnitMstRecordList);
			}
		}
	}
}
