/*
 * Runs the unit-screen tutorial lead as two step-driven sequences that share one enumLead cursor.
 * Under the GACHA step it walks the party-edit stages from Top to ToBattle. Under the BATTLE step
 * it walks the merge stages from Top2 to MargeDeside and then the home button. Each actionStart
 * call shows the stage after the one recorded in enumLead and then records the new stage. A
 * routine whose serialized target is null returns without advancing, so the same stage is tried
 * again on the next call. setTarget supplies the party unit and the merge item at runtime. Two
 * public methods rewind the cursor and replay the lead.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Ralvizo
{
    /// <summary>
    /// 編成用チュートリアルリード.
    /// </summary>
    public class TutorialLeadUnit : TutorialLeadBase
    {
        /// <summary>
        /// チュートリアルリードの種類
        /// </summary>
        private enum EnumTutorialLead {
            /// <summary>
            /// Values 0 to 5 belong to the edit sequence. Values from 100 belong to the merge
            /// sequence, so one field can hold the position in either sequence.
            /// </summary>
            None = 0,
            Top  = 1,
            EditTop  = 2,
            EditList  = 3,
            EditDeside  = 4,
            ToBattle  = 5,
            /// <summary>
            /// Top2 marks that the merge-list top has been shown. It is the merge sequence's
            /// counterpart of Top.
            /// </summary>
            Top2 = 100,
            MargeUnitBase = 101,
            MargeUnitTop = 102,
            MargeSelectTab = 103,
            MargeItem = 104,
            MargeDeside = 105
        }

        /// <summary>
        /// カバーしたくないオブジェクト
        /// </summary>
        [SerializeField]
        private GameObject[] objEditListCover;
        [SerializeField]
        private RectTransform rectTargetListTop;
        [SerializeField]
        private RectTransform rectTargetPartyUnit;
        [SerializeField]
        private RectTransform rectTargetEditUnitList;
        [SerializeField]
        private RectTransform rectTargetEditDeside;
        [SerializeField]
        private RectTransform rectTargetFooterBattle;
        [SerializeField]
        private ScrollRect scrollRectPartyList;
        [SerializeField]
        private ScrollRect scrollRectEditUnitLit;
        [SerializeField]
        private ScrollRect scrollItemList;

        [SerializeField]
        private RectTransform rectTargetListTopMarge;
        [SerializeField]
        private RectTransform rectTargetMargeBaseList;
        [SerializeField]
        private RectTransform rectTargetMargeTop;
        [SerializeField]
        private RectTransform rectTargetMargeTab;
        [SerializeField]
        private RectTransform rectTargetMargeItem;
        [SerializeField]
        private RectTransform rectTargetMargeDeside;
        [SerializeField]
        private RectTransform rectTargetFooterHome;

        [SerializeField]
        private PopupButton popupMainUnitSelect;
        [SerializeField]
        private PopupButton popupMainUnitDeside;

        /// <summary>
        /// チュートリアルリードの種類
        /// </summary>
        private EnumTutorialLead enumLead;

        /// <summary>
        /// スタート時にチュートリアル開始
        /// </summary>
        /// <param name="StepId"></param>
        protected override void actionStart(int StepId)
        {
            // Every call first hides the merge decide button. Only PlayLeadMargeDeside makes it
            // visible again, so the button stays hidden through the other stages.
            rectTargetMargeDeside.gameObject.SetActive(false);

            // Example: with enumLead at EditTop, a GACHA call runs PlayLeadEditUnitList, which
            // sets EditList. The next call runs PlayLeadDeside. ToBattle matches no branch, so the
            // edit sequence stops there.
            if (StepId == CommonConst.USER_GUIDE_STEP_GACHA)
            {
                if(enumLead == EnumTutorialLead.None) {
                    PlayLeadTop();
                }
                else if(enumLead == EnumTutorialLead.Top) {
                    PlayLeadPartyUnit();
                }  
                else if(enumLead == EnumTutorialLead.EditTop) {
                    PlayLeadEditUnitList();
                }  
                else if(enumLead == EnumTutorialLead.EditList) {
                    PlayLeadDeside();
                }    
                else if(enumLead == EnumTutorialLead.EditDeside) {
                    PlayLeadToBattle();
                }    
            }
            else if (StepId == CommonConst.USER_GUIDE_STEP_BATTLE)
            {
                // The merge chain starts only when enumLead is None or a merge value. A call with
                // an edit-sequence value other than None does nothing here.
                if(enumLead == EnumTutorialLead.None) {
                    PlayLeadTopMarge();
                }
                else if(enumLead == EnumTutorialLead.Top2) {
                    PlayLeadMargeUnitBase();
                }  
                else if(enumLead == EnumTutorialLead.MargeUnitBase) {
                    PlayLeadMargeUnitTop();
                }  
                else if(enumLead == EnumTutorialLead.MargeUnitTop) {
                    PlayLeadSelectTab();
                }    
                else if(enumLead == EnumTutorialLead.MargeSelectTab) {
                    PlayLeadMargeItem();
                }   
                else if(enumLead == EnumTutorialLead.MargeItem) {
                    PlayLeadMargeDeside();
                }   
                else if(enumLead == EnumTutorialLead.MargeDeside) {
                    PlayLeadToHome();
                }        
            }
            else if(StepId == CommonConst.USER_GUIDE_STEP_UNIT_MERGE)
            {
                // The UNIT_MERGE step skips the cursor and goes straight to the home button. That
                // routine also resets enumLead to None.
                PlayLeadToHome();
            }
        }

        /// <summary>
        /// 終了
        /// </summary>
        /// <param name="StepId"></param>
        protected override void actionEnd(int StepId)
        {
            // The UNIT_EDIT branch is empty, so ending a step adds nothing in this lead.
            if (StepId == CommonConst.USER_GUIDE_STEP_UNIT_EDIT)
            {
            }
        }

        /// <summary>
        /// 終了(全ステップ）
        /// </summary>
        protected override void actionEndAll()
        {
        }

        /// <summary>
        /// 連動対象のオブジェクトをセット
        /// </summary>
        protected override void setTarget(GameObject obj, int iStepId, int iMiniStepId)
        {
            // Runtime targets are accepted only for GACHA mini step 2 and BATTLE mini step 104.
            // All others are ignored.
            if(iStepId == CommonConst.USER_GUIDE_STEP_GACHA)
            {
                if(iMiniStepId == 2)  // リードするキャラを編成画面から指定された場合の処理
                {
                    rectTargetPartyUnit = obj.GetComponent<RectTransform>();
                    // The party unit is covered at once, with the true flag and the padding that
                    // PlayLeadPartyUnit uses, but only when GetTarget reports no current cover.
                    // Otherwise the target is only stored for PlayLeadPartyUnit.
                    if( GetTarget() == null )
                    {
                        SetCoverTarget(rectTargetPartyUnit,true);
                        SetCoverPadding(13,0,0,0);
                    }
                }
            }
            else if(iStepId == CommonConst.USER_GUIDE_STEP_BATTLE)
            {
                // Mini step 104 has the same number as MargeItem. The stored target is covered
                // later, when PlayLeadMargeItem runs after MargeSelectTab.
                if(iMiniStepId == 104)  // 補填するアイテムが指定された場合の処理
                {
                    rectTargetMargeItem = obj.GetComponent<RectTransform>();
                }
            }
        }

        /// <summary>
        /// チュートリアル開始(フッター大きい「ホーム」ボタンへ）
        /// </summary>
        private void PlayLeadToHome()
        {
            if(rectTargetFooterHome == null)
            {
                return;
            }

            SetCoverTarget(rectTargetFooterHome);

            // Going back to None lets a later BATTLE call start the merge sequence again from
            // PlayLeadTopMarge.
            enumLead = EnumTutorialLead.None;
        }

        /// <summary>
        /// チュートリアル開始(編成リストトップ（強化時）へ）
        /// </summary>
        private void PlayLeadTopMarge()
        {
            if(rectTargetListTopMarge == null)
            {
                return;
            }

            SetCoverTarget(rectTargetListTopMarge);

            enumLead = EnumTutorialLead.Top2;
        }

        /// <summary>
        /// チュートリアル開始(育成対象キャラ）
        /// </summary>
        private void PlayLeadMargeUnitBase()
        {
            if(rectTargetMargeBaseList == null)
            {
                return;
            }

            SetCoverTarget(rectTargetMargeBaseList);

            enumLead = EnumTutorialLead.MargeUnitBase;

        }
        /// <summary>
        /// チュートリアル開始(合成系統タブ）
        /// </summary>
        private void PlayLeadMargeUnitTop()
        {
            if(rectTargetMargeTop == null)
            {
                return;
            }

            SetCoverTarget(rectTargetMargeTop);

            enumLead = EnumTutorialLead.MargeUnitTop;
        }

        /// <summary>
        /// チュートリアル開始(アイテム選択ボタン）
        /// </summary>
        private void PlayLeadSelectTab()
        {
            if(rectTargetMargeTab == null)
            {
                return;
            }

            SetCoverTarget(rectTargetMargeTab);

            enumLead = EnumTutorialLead.MargeSelectTab;
        }

        /// <summary>
        /// チュートリアル開始(合成アイテム）
        /// </summary>
        private void PlayLeadMargeItem()
        {
            // rectTargetMargeItem is normally filled by setTarget with mini step 104. Until then
            // this stage repeats without advancing.
            if(rectTargetMargeItem == null)
            {
                return;
            }

            // ON
            SetCoverTarget(rectTargetMargeItem);

            // スクロールOFF
            scrollItemList.enabled = false;

            enumLead = EnumTutorialLead.MargeItem;
        }

        /// <summary>
        /// チュートリアル開始(決定ボタン）
        /// </summary>
        private void PlayLeadMargeDeside()
        {
            if(rectTargetMargeDeside == null)
            {
                return;
            }

            // ON
            SetCoverTarget(rectTargetMargeDeside);

            // The button is activated after the cover moves onto it, because every actionStart
            // call deactivates it first.
            rectTargetMargeDeside.gameObject.SetActive(true);

            enumLead = EnumTutorialLead.MargeDeside;
        }

        /// <summary>
        /// チュートリアル開始(編成リストトップへ）
        /// </summary>
        private void PlayLeadTop()
        {
            if(rectTargetListTop == null)
            {
                return;
            }

            // ON
            SetCoverTarget(rectTargetListTop);

            enumLead = EnumTutorialLead.Top;
        }

        /// <summary>
        /// チュートリアル開始(編成リストにいるキャラ）
        /// </summary>
        private void PlayLeadPartyUnit()
        {
            // ON
            SetCoverTarget(rectTargetPartyUnit);

            // スクロールOFF
            scrollRectPartyList.enabled = false;

            // カバーの位置補正
            enumLead = EnumTutorialLead.EditTop;

            // rectTargetPartyUnit comes from the inspector or from setTarget mini step 2. No null
            // check runs before it is covered, and enumLead advances either way.
            SetCoverPadding(13, 0, 0, 0);
        }

        /// <summary>
        /// チュートリアル開始(編成ユニットリストへ）
        /// </summary>
        private void PlayLeadEditUnitList()
        {
            if(rectTargetEditUnitList == null)
            {
                return;
            }

            // ON
            SetCoverTarget(rectTargetEditUnitList);

            //　スクロールOFF
            scrollRectEditUnitLit.enabled = false;

            // 一部カバー表示OFF
            for(int i = 0, length = objEditListCover.Length; i < length; i++ )
            {
                // Every object in objEditListCover is activated while the edit unit list stage is
                // shown.
                objEditListCover[i].SetActive(true);
            }

            enumLead = EnumTutorialLead.EditList;

            // The main-unit selection popup opens after the cursor has moved to EditList.
            popupMainUnitSelect.PopupOpen();
        }

        /// <summary>
        /// チュートリアル開始(一覧ボタン）
        /// </summary>
        private void PlayLeadDeside()
        {
            if(rectTargetEditDeside == null)
            {
                return;
            }

            // ON
            SetCoverTarget(rectTargetEditDeside);

            // 一部カバー表示ON
            for(int i = 0, length = objEditListCover.Length; i < length; i++ )
            {
                // The same objects are deactivated again once the lead moves on to the decide
                // stage.
                objEditListCover[i].SetActive(false);
            }

            enumLead = EnumTutorialLead.EditDeside;
        }

        /// <summary>
        /// チュートリアル開始(大きい「出撃」ボタン）
        /// </summary>
        private void PlayLeadToBattle()
        {
            if(rectTargetFooterBattle == null)
            {
                return;
            }

            // ON
            SetCoverTarget(rectTargetFooterBattle);

            enumLead = EnumTutorialLead.ToBattle;

            // The decide popup opens together with the cover on the footer battle button, at the
            // end of the edit sequence.
            popupMainUnitDeside.PopupOpen();
        }

        /// <summary>
        /// 合成アイテムリストボタンに戻る(開発用）
        /// </summary>
        public void BackToMaterialItemList()
        {
            // With enumLead rewound to MargeUnitTop, the next BATTLE-step dispatch runs
            // PlayLeadSelectTab. The lead is replayed right away through the view singleton.
            enumLead = EnumTutorialLead.MargeUnitTop;
            TutorialLeadView.Instance.PlayTutorialLead();
        }

        /// <summary>
        /// 合成対象ボタンに戻る(開発用）
        /// </summary>
        public void BackToMargeBase()
        {
            // Rewinding to Top2 makes the next BATTLE-step dispatch run PlayLeadMargeUnitBase,
            // which returns the lead to the merge base list.
            enumLead = EnumTutorialLead.Top2;
            TutorialLeadView.Instance.PlayTutorialLead();
        }

    }
}
