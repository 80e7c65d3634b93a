/*
 * Runs the my-page tutorial lead by mapping the current guide step to one cover target and, for
 * most steps, one popup. Each step id picks a fixed private routine: it calls SetCoverTarget on a
 * serialized RectTransform and opens the matching PopupButton. No state is kept between calls, so
 * the same step id always produces the same cover. The last routine also writes the next guide
 * step through GuideStepService. The end hooks and setTarget add nothing, so runtime targets are
 * never taken here.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Ralvizo
{
    /// <summary>
    /// マイページ用チュートリアルリード.
    /// </summary>
    public class TutorialLeadMyPage : TutorialLeadBase
    {
        /// <summary>
        /// カバーしたい対象
        /// </summary>
        [SerializeField]
        private RectTransform rectTargetMyPage;

        /// <summary>
        /// カバーしたい対象
        /// </summary>
        [SerializeField]
        private RectTransform rectTargetQuestResult;

        /// <summary>
        /// カバーをしたい対象
        /// </summary>
        [SerializeField]
        private RectTransform rectTargetFooterBattle;

        /// <summary>
        /// カバーをしたい対象
        /// </summary>
        [SerializeField]
        private RectTransform rectTargetFooterUnit;

        /// <summary>
        /// カバーしたい対象
        /// </summary>
        [SerializeField]
        private RectTransform rectTargetMission;

        /// <summary>
        /// 表示するポップアップ
        /// </summary>
        [SerializeField]
        private PopupButton popupMission;

        /// <summary>
        /// 表示するポップアップ
        /// </summary>
        [SerializeField]
        private PopupButton popupEndLead;

        /// <summary>
        /// 表示するポップアップ
        /// </summary>
        [SerializeField]
        private PopupButton popupGacha;

        /// <summary>
        /// 表示するポップアップ
        /// </summary>
        [SerializeField]
        private PopupButton popupEdit;

        /// <summary>
        /// 表示するポップアップ
        /// </summary>
        [SerializeField]
        private PopupButton popupBattle;

        /// <summary>
        /// 表示するポップアップ
        /// </summary>
        [SerializeField]
        private PopupButton popupMarge;

        /// <summary>
        /// スタート時にチュートリアル開始
        /// </summary>
        /// <param name="StepId"></param>
        protected override void actionStart(int StepId)
        {
            // Each step id is handled on its own, and an id that matches no branch does nothing.
            // For example, USER_GUIDE_STEP_GACHA covers the footer unit button and opens the edit
            // popup. USER_GUIDE_STEP_BATTLE covers the same button but opens the merge popup.
            if (StepId == CommonConst.USER_GUIDE_STEP_START)
            {
                PlayLead();
                
            }
            else if (StepId == CommonConst.USER_GUIDE_STEP_BATTLE_TUTORIAL)
            {
                PlayLeadQuestResult();
            }
            else if (StepId == CommonConst.USER_GUIDE_STEP_GACHA)
            {
                PlayLeadFooterUnit();
                // The edit popup is opened here and not inside PlayLeadFooterUnit, because the
                // BATTLE step reuses that routine with a different popup.
                popupEdit.PopupOpen();
            }
            else if (StepId == CommonConst.USER_GUIDE_STEP_UNIT_EDIT)
            {
                PlayLeadFooterBattle();
            } 
            else if (StepId == CommonConst.USER_GUIDE_STEP_BATTLE)
            {
                PlayLeadFooterUnit();
                // This reuses the footer-unit cover from the GACHA step, but pairs it with the
                // merge popup.
                popupMarge.PopupOpen();
            }
            else if (StepId == CommonConst.USER_GUIDE_STEP_UNIT_MERGE)
            {
                PlayLeadMission();
            }
            else if (StepId == CommonConst.USER_GUIDE_STEP_MISSION)
            {
                // The mission step ends the lead. That routine also moves the stored guide step on
                // to BACK_TO_HOME.
                PlayLeadEndLead();
            } 
        }


        /// <summary>
        /// 終了
        /// </summary>
        /// <param name="StepId"></param>
        protected override void actionEnd(int StepId)
        {
            // The START branch is empty, so ending a step adds nothing in this lead.
            if (StepId == CommonConst.USER_GUIDE_STEP_START)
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
        }

        /// <summary>
        /// チュートリアル開始(マイページ）
        /// </summary>
        private void PlayLead()
        {
            // ON
            SetCoverTarget(rectTargetMyPage);
            // The cover is set after SetCoverTarget and is 20 units narrower than the target at
            // the same height. For example, a 300×80 target gives a 280×80 cover.
            rectCover.sizeDelta = rectTargetMyPage.sizeDelta - new Vector2(20, 0);
        }

        /// <summary>
        /// チュートリアル開始(クエスト関連）
        /// </summary>
        private void PlayLeadQuestResult()
        {
            // ON
            SetCoverTarget(rectTargetQuestResult);
            // The gacha popup is shown on the battle-tutorial step, together with the quest-result
            // cover.
            popupGacha.PopupOpen();
        }

        /// <summary>
        /// チュートリアル開始(フッター出撃ボタン）
        /// </summary>
        private void PlayLeadFooterBattle()
        {
            // ON
            SetCoverTarget(rectTargetFooterBattle);
            popupBattle.PopupOpen();
        }


        /// <summary>
        /// チュートリアル開始(フッターユニットボタン）
        /// </summary>
        private void PlayLeadFooterUnit()
        {
            // ON
            SetCoverTarget(rectTargetFooterUnit);

        }

        /// <summary>
        /// チュートリアル開始(ミッション）
        /// </summary>
        private void PlayLeadMission()
        {
            // ON
            SetCoverTarget(rectTargetMission);
            popupMission.PopupOpen();
        }

        /// <summary>
        /// チュートリアル終了
        /// </summary>
        private void PlayLeadEndLead()
        {
            popupEndLead.PopupOpen();
            // After the end popup opens, the guide step is saved as USER_GUIDE_STEP_BACK_TO_HOME.
            // A later lookup of the current step therefore returns that id and not MISSION.
            GuideStepService.setUserGuideStepData(CommonConst.USER_GUIDE_STEP_BACK_TO_HOME, null);

        }
    }
}
