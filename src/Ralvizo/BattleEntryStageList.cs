using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using MainEnum = Ralvizo.Sound.Main;
using Lorroren.Common;

#if LORROREN_DEBUG
#endif

namespace Ralvizo
{
    public class BattleEntryStageList : MonoBehaviour
    {
        [SerializeField] private GameObject objStageListPrefab = null;
        [SerializeField] private GameObject objRuleListPrefab = null;
        [SerializeField] private GameObject objPopupInnerRule = null;
        [SerializeField] private Transform transStageGrid = null;
        [SerializeField] private Transform transRuleGrid = null;
        [SerializeField] private ScrollRect scrollRectStage = null;
        [SerializeField] private ScrollRect scrollRectRule = null;
        [SerializeField] private CenterOnChild centerOnStage = null;
        [SerializeField] private CenterOnChild centerOnRule = null;
        [SerializeField] private BattleEntryStagePopupRuleSelect battleEntryStagePopupRuleSelect = null;

        private BattleTopEntity.StageEntity stageEntity;
        private BattleTopEntity.BattleRuleEntity ruleEntity;
        private int selectedRuleId = 0;
        public delegate void OnSelected();
        public OnSelected onSelected;

        public void Initialize(BattleEntryStageModel battleEntryStageModel)
        {
            resetData();
            // 初期値の設定
            setDefaultSelectedStage(battleEntryStageModel.StageList);
            setDefaultSelectedRule(battleEntryStageModel.BattleRuleEntityList);
            makeStageList(battleEntryStageModel.StageList);
            makeRuleList(battleEntryStageModel.BattleRuleEntityList);
        }

        private void setDefaultSelectedStage(List<BattleTopEntity.StageEntity> stageList)
        {
            foreach(var stageEntity in stageList)
            {
                this.stageEntity = stageEntity;
                break;
            }

        }

        private void setDefaultSelectedRule(List<BattleTopEntity.BattleRuleEntity> battleRuleList)
        {
            foreach (var ruleEntity in battleRuleList)
            {
                this.ruleEntity = ruleEntity;
                break;
            }
        }

        /**
         *  ステージリスト作成
         */
        private void makeStageList(List<BattleTopEntity.StageEntity> stageList)
        {
            int i = 0;
            foreach (var stageEntity in stageList)
            {
                // オブジェクト作成
                GameObject obj = Instantiate(objStageListPrefab);
                Transform trans = obj.transform;
                trans.SetParent(transStageGrid, false);

                // 作成したオブジェクトの取得
                BattleEntryStageListPrefab battleEntryListPrefab = obj.GetComponent<BattleEntryStageListPrefab>();
                // 初期値を取得
                bool isRandom = stageEntity.stageId == BattleCommonConst.RANDOM_STAGE_ID;

                battleEntryListPrefab.SetUI(stageEntity.stageName, BattleEntryTopLogic.GetTrapSpriteList(stageEntity.stageTrapPriorityDataEntity), isRandom);
                battleEntryListPrefab.SetData(stageEntity, this);
                
                battleEntryListPrefab.StartAnim(i);
                i++;
            }
        }

        /**
         *  ルールリスト作成
         */
        private void makeRuleList(List<BattleTopEntity.BattleRuleEntity> battleRuleList)
        {
            foreach (var ruleEntity in battleRuleList)
            {
                if (ruleEntity.ruleId == (int)BattleRuleType.TeamBattle)
                {
                    BattleEntryRuleListPrefab rule = ruleTeam.GetComponent<BattleEntryRuleListPrefab>();
                    rule.SetBattleEntryStageList(this);
                    rule.SetData(ruleEntity);
                }
                else if (ruleEntity.ruleId == (int)BattleRuleType.BattleRoyal)
                {
                    BattleEntryRuleListPrefab rule = rulePrivate.GetComponent<BattleEntryRuleListPrefab>();
                    rule.SetBattleEntryStageList(this);
                    rule.SetData(ruleEntity);
                }
                else if (ruleEntity.ruleId == (int)BattleRuleType.TeamStock)
                {
                    BattleEntryRuleListPrefab rule = ruleStock.GetComponent<BattleEntryRuleListPrefab>();
                    rule.SetBattleEntryStageList(this);
                    rule.SetData(ruleEntity);
                }
            }
        }

        /**
         * OnEnableの実行が終わった後慣性で動いていそうだったら止める。
         */
        private void OnEnable()
        {
            StartCoroutine(stopScroll());
        }

        private IEnumerator stopScroll()
        {
            yield return null;
            scrollRectStage.velocity = Vector2.zero;
            scrollRectRule.velocity = Vector2.zero;
        }

        /**
         *  現在選択中のステージを返す
         */
        public BattleTopEntity.StageEntity GetSelectedStageEntity()
        {
            return stageEntity;
        }

        /**
         *  現在選択中のルール情報を返す
         */
        public BattleTopEntity.BattleRuleEntity GetSelectedRuleEntity()
        {
            return ruleEntity;
        }

        /**
         *  ステージリストがおされた時に呼ばれる
         *  ステージ情報更新
         */
        public void OnClickStage(BattleTopEntity.StageEntity stageEntity)
        {
            this.stageEntity = stageEntity;

            // 初期値を取得
            bool isRandom = stageEntity.stageId == BattleCommonConst.RANDOM_STAGE_ID;

            battleEntryStagePopupRuleSelect.SetUIStageInfo(stageEntity.stageName, BattleEntryTopLogic.GetTrapSpriteList(stageEntity.stageTrapPriorityDataEntity), isRandom);

            // ポップアップでルール選択
            RalvizoSingletonMonoBehaviour<PopupManager>.Instance.MakePopup(string.Empty, objPopupInnerRule);
        }

        /**
         *  ルールリストがおされた時に呼ばれる
         *  ルール情報を更新してポップアップを閉じる
         *  準備完了を押した状態にする
         */
        public void OnClickRule(BattleTopEntity.BattleRuleEntity ruleEntity)
        {
            this.ruleEntity = ruleEntity;

            // 準備完了ポップアップ押したことに
            onSelected();
            // RuleのポップアップをClose
            objPopupInnerRule.GetComponent<PopupInner>().ClosePopup();
        }

        /**
         * 前回生成したリスト等を削除
         */
        private void resetData()
        {

            // オブジェクト削除
            for (int i = 0, max = transStageGrid.gameObject.transform.childCount; i < max; i++)
            {
                Destroy(transStageGrid.gameObject.transform.GetChild(i).gameObject);
            }

        }

        [SerializeField] GameObject ruleTeam = null;
        [SerializeField] GameObject rulePrivate = null;
        [SerializeField] GameObject ruleStock = null;
    }
}
