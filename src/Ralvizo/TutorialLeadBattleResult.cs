/*
 * Sets the result screen's button label according to the tutorial step. At the battle step it also
 * opens the unit popup, but only the first time.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Lorroren.Common;
using Lorroren.Http;
using Lorroren.NativeInterfaces;

namespace Ralvizo
{
    public class TutorialLeadBattleResult : TutorialLeadBase
    {

        [SerializeField]
        private Text textButtonComment;

        [SerializeField]
        private PopupButton popupToUnit;

        /// <summary>
        /// Set after the unit popup opens, so later calls with the battle step change the label
        /// again but do not reopen the popup.
        /// </summary>
        private bool isOpenUnit;

        protected override void actionStart(int StepId)
        {
            if(StepId == CommonConst.USER_GUIDE_STEP_BATTLE_TUTORIAL)
            {
                this.textButtonComment.text = "ガチャへ";
            }
            else if(StepId == CommonConst.USER_GUIDE_STEP_BATTLE)
            {
                this.textButtonComment.text = "ユニットへ";

                if (!this.isOpenUnit)
                {
                    this.popupToUnit.PopupOpen();
                    this.isOpenUnit = true;
                }
            }
        }

        protected override void actionEnd(int StepId)
        {
            if (StepId == CommonConst.USER_GUIDE_STEP_BATTLE_TUTORIAL)
            {

            }
        }

        protected override void actionEndAll()
        {
        }

        protected override void setTarget(GameObject obj, int iStepId, int iMiniStepId)
        {
        }
    }

}
