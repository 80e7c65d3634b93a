/*
 * Shows one battle rule in a list: it displays a rule label and holds the rule entity it stands
 * for. On click it logs, plays the select sound and passes that entity to the owning stage list.
 * The list must be assigned first, through SetBattleEntryStageList or the Inspector.
 */
using Lorroren.Common;
using UnityEngine;
using UnityEngine.UI;

namespace Ralvizo
{
    /// <summary>
    /// バトル　ルール一覧プレファブクラス
    /// </summary>
    public class BattleEntryRuleListPrefab : MonoBehaviour
    {
        [SerializeField]
        private Text textRule;

        [SerializeField]
        private BattleTopEntity.BattleRuleEntity ruleEntity;

        [SerializeField]
        private BattleEntryStageList stageList;


        public void SetBattleEntryStageList(BattleEntryStageList stageList)
        {
            this.stageList = stageList;
        }

        public void SetUI(string strRule)
        {
            this.textRule.text = strRule;
        }

        public void SetData(BattleTopEntity.BattleRuleEntity ruleEntity)
        {
            this.ruleEntity = ruleEntity;
        }

        public BattleTopEntity.BattleRuleEntity GetData()
        {
            return this.ruleEntity;
        }

        public void OnClick()
        {
            ValbeTec.StaticUnityLoggerT<Debug>.Log("select stage");
            SoundManager.Instance.Play(Sound.Main.Se_Ui_Select);
            // The click passes the stored entity unchanged, so SetData must have run for the stage
            // list to get a rule.
            this.stageList.OnClickRule(this.ruleEntity);
        }

    }
}
