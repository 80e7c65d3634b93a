/*
 * Fills the header of a battle entry screen: stage name, rule name, a title object for the battle
 * format, trap icons or a no-trap or random mark, and optionally a list of enemy unit icons. Each
 * of the three entry points takes the stage, rule, format and trap sprites from a different source
 * and passes them to setUI, then decides whether the enemy list is shown. Only the online schedule
 * entry point can show that list, and only when it has CPU conquest units.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

namespace Ralvizo
{
	public class BattleEntryDeckTitle : MonoBehaviour
	{

		[SerializeField]
		Text textStageName;

		[SerializeField]
		Text textRule;

		[SerializeField]
		Image[] imageGimmick;

		[SerializeField]
		GameObject objTitleFree;

		[SerializeField]
		GameObject objTitleCollosseum;

		[SerializeField]
		GameObject objTitlePrivate;

		[SerializeField]
		GameObject objTitleSolo;

		[SerializeField]
		GameObject objNoTrap;   // ギミックの三角が表示されていない場合の「ワナナシマーク」

		[SerializeField]
		GameObject objRandom;   // ランダムの表示オブジェクト
		
		[SerializeField]
		GameObject objEnemyList;

		[SerializeField]
		private List<UnitIcon> listEnemyUnitIcon;

		[SerializeField]
		List<GameObject> listObjEnemyCover;

        /// <summary>
        /// The format comes from the battle master data and the stage is never treated as random.
        /// The enemy list is shown only when the CPU unit list is non-null and has at least one
        /// entry.
        /// </summary>
        public void Initialize(BattleTopEntity.BattleTopOnlineDataEntity battleScheduleDataEntity)
		{
			string stageName = battleScheduleDataEntity.battleTopStageMstDataEntity.stageName;
			string ruleName = battleScheduleDataEntity.battleTopBattleMstDataEntity.ruleType.DisplayName();
			int battleFormat = battleScheduleDataEntity.battleTopBattleMstDataEntity.format;

			// ギミックアイコンの取得
			Sprite[] spriteGimmickIcon = BattleEntryTopLogic.GetTrapSpriteList(battleScheduleDataEntity.stageTrapPriorityDataEntityList);
			setUI(stageName, ruleName, spriteGimmickIcon, battleFormat, false);

			if ( battleScheduleDataEntity.battleConquestCpuUnitMstEntityList != null
				 && battleScheduleDataEntity.battleConquestCpuUnitMstEntityList.Count > 0 )
			{
				this.setActiveEnemyList(true);

				// ユニットアイコンの敵のみのユニットデータのリストを取得
				List<UnitIcon.UnitIconData> unitIconData =
					BattleEntryTopLogic.GetConquestUnitIconDataList(
						battleScheduleDataEntity.battleConquestCpuUnitMstEntityList );

				// 制覇デイリーなら敵を表示
				this.setUIEnemyList(unitIconData);
			}
			else
			{
				this.setActiveEnemyList(false);
			}
		}

        /// <summary>
        /// The format is fixed to Private, and the random mark replaces the trap icons when the
        /// stage id equals RANDOM_STAGE_ID.
        /// </summary>
        public void Initialize(BattleTopEntity.BattlePrivateSelectStageEntity battlePrivateSelectStage)
        {
            string stageName = battlePrivateSelectStage.stageEntity.stageName;
            string ruleName = battlePrivateSelectStage.battleRuleEntity.ruleId.DisplayName();
            int battleFormat = (int)BattleFormat.Private;
            bool isRandom = ((battlePrivateSelectStage.stageEntity.stageId == BattleCommonConst.RANDOM_STAGE_ID) ? true : false);

            // ギミックアイコンの取得
            Sprite[] spriteGimmickIcon = BattleEntryTopLogic.GetTrapSpriteList(battlePrivateSelectStage.stageEntity.stageTrapPriorityDataEntity);
            setUI(stageName, ruleName, spriteGimmickIcon, battleFormat, isRandom);
            setActiveEnemyList(false);
        }

        /// <summary>
        /// 再戦時の画面更新
        /// </summary>
        /// <param name="stageMstRecord">Stage mst record.</param>
        /// <param name="stageTrapPriorityDataEntity">Stage trap priority data entity.</param>
        public void InitializeSub(StageMstRecord stageMstRecord, List<BattleTopEntity.StageTrapPriorityDataEntity> stageTrapPriorityDataEntity )
		{
			// Used for a rematch: the rule is read from MatchingDataEntity rather than from a
			// parameter, the format is fixed to Private, and false is passed to setUI as the
			// random flag.
			string stageName = stageMstRecord.stageName;
			string ruleName = MatchingDataEntity.ruleId.DisplayName();
			int battleFormat = (int)BattleFormat.Private;
			bool isRandom = ((stageMstRecord.stageMstId == BattleCommonConst.RANDOM_STAGE_ID) ? true : false);

			// ギミックアイコンの取得
			Sprite[] spriteGimmickIcon = BattleEntryTopLogic.GetTrapSpriteList(stageTrapPriorityDataEntity); 

			setUI(stageName, ruleName, spriteGimmickIcon, battleFormat, false);
			setActiveEnemyList(false);
		}

		/// <summary>
		/// UIの表示更新
		/// </summary>
		/// <param name="strStageName">String stage name.</param>
		/// <param name="strRule">String rule.</param>
		/// <param name="spriteGimmickIcon">Sprite gimmick icon.</param>
		/// <param name="battleFormat">Battle format.</param>
		/// <param name="isRandom">If set to <c>true</c> is random.</param>
		private void setUI( string strStageName, string strRule, Sprite[] spriteGimmickIcon, int battleFormat, bool isRandom)
		{
			// いったんすべてのギミックの表示を消す
			for ( int i = 0, iMax = imageGimmick.Length; i < iMax; i++ )
			{
				// Every trap slot is hidden first so that icons from an earlier call do not remain
				// when the new stage has fewer traps.
				imageGimmick[i].gameObject.SetActive ( false );
			}

			// ステージ名とルール表示
			textStageName.text = strStageName;
			textRule.text = strRule;

			if (isRandom != true)
			{
				// 配列が nullでなかったら処理を行う
				if (spriteGimmickIcon != null)
				{
					// ステージギミックの表示
					for (int i = 0, iMax = spriteGimmickIcon.Length; i < iMax; i++)
					{
						// Indexes imageGimmick by sprite position, so the sprite count must not
						// exceed the number of images. Example: 2 sprites show slots 0 and 1 and
						// leave the rest hidden.
						imageGimmick[i].gameObject.SetActive(true);
						imageGimmick[i].sprite = spriteGimmickIcon[i];
					}
				}

				// トラップなしを表示
				objNoTrap.SetActive((spriteGimmickIcon == null || spriteGimmickIcon.Length == 0) ? true : false);
				objRandom.SetActive(false);    // この瞬間は、ランダムであることがあり得ないので、falseにしておきます
            }
			else
			{
				// Randomを表示
				objRandom.SetActive(true);

				// トラップなしは非表示
				objNoTrap.SetActive(false);
			}

			// バトル名チェック
			SetUITitle( battleFormat );
		}

	    public void SetUITitle( int battleFormat )
	    {
	        // All four titles are turned off first, so a format matching none of the four branches
	        // leaves no title shown.
	        objTitleFree.SetActive(false);
	        objTitleCollosseum.SetActive(false);
	        objTitlePrivate.SetActive(false);
	        objTitleSolo.SetActive(false);

	        if( battleFormat == (int)BattleFormat.Free )
	        {
	            objTitleFree.SetActive(true);
	        }
	        else if( battleFormat == (int)BattleFormat.Colosseum )
	        {
	            objTitleCollosseum.SetActive(true);
	        }
	        else if( battleFormat == (int)BattleFormat.Private )
	        {
	            objTitlePrivate.SetActive(true);
	        }
	        else if( battleFormat == (int)BattleFormat.Solo )
	        {
	            objTitleSolo.SetActive(true);
	        }
	    }

		private void setActiveEnemyList( bool isActive)
		{
			this.objEnemyList.SetActive(isActive);
		}

		/// <summary>
		/// ユニットアイコンの敵UIの表示更新
		/// </summary>
		/// <param name="unitIconData">敵のみのユニットアイコンデータ</param>
		private void setUIEnemyList(List<UnitIcon.UnitIconData> unitIconData)
		{
			// Walks the icon slots, not the data. With 5 slots and 3 enemies, covers 0 to 2 are
			// shown and 3 and 4 stay hidden, and data beyond the slot count is ignored.
			// listObjEnemyCover needs at least as many entries as listEnemyUnitIcon.
			int i = 0;
			int iMax = this.listEnemyUnitIcon.Count;
			int iDataMax = unitIconData.Count;
			for (; i < iMax; i++)
			{
				this.listObjEnemyCover [i].SetActive(false);

				if (i < iDataMax)
				{
					this.listObjEnemyCover [i].SetActive(true);
					this.listEnemyUnitIcon[i].SetUI(unitIconData [i]);
					// SetUI is followed by hiding every decoration on the enemy icon.
					this.listEnemyUnitIcon [i].SetActiveAll(false);
				}
			}
		}
	}
}
