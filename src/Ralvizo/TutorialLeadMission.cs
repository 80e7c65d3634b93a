/*
 * Guides the mission screen. At the unit-merge guide step it covers the daily mission target,
 * opens the mission popup and records the mission guide step through GuideStepService. Any
 * actionEnd call hides the cover.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Lorroren.Common;
using Lorroren.Http;
using Lorroren.NativeInterfaces;

namespace Ralvizo
{
    public class TutorialLeadMission : TutorialLeadBase 
    {

        [SerializeField]
        private RectTransform rectTargetDaily;

        [SerializeField]
        private PopupButton popupMission;

        protected override void actionStart(int iStepId)
        {
            if(iStepId == CommonConst.USER_GUIDE_STEP_UNIT_MERGE)
            {
                PlayLeadDaily();
            }
        }

        protected override void actionEnd(int iStepId)
        {
            // Runs for every step id, not just the one that showed the cover.
            this.rectCover.gameObject.SetActive(false);
        }

        protected override void actionEndAll()
        {
        }

        protected override void setTarget(GameObject obj, int iStepId, int iMiniStepId)
        {
            if (iStepId == CommonConst.USER_GUIDE_STEP_BATTLE_TUTORIAL)
            {
                
            }
        }

        private void PlayLeadDaily()
        {
            // A missing daily target skips the cover, the popup and the step recording.
            if (rectTargetDaily == null)
            {
                return;
            }
            // The cover takes the daily mission target's position and size and is shown.
            SetCoverTarget(rectTargetDaily);
            this.popupMission.PopupOpen();
          

            // The mission step is recorded only after the cover and popup are set up.
            GuideStepService.setUserGuideStepData(CommonConst.USER_GUIDE_STEP_MISSION);

        }

    }

}
