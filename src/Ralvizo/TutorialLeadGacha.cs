/*
 * Guides the gacha screen in two steps. At the battle-tutorial step it shows the probability
 * object, stops the scroll view, covers rectTarget and opens the gacha popup. At the gacha step it
 * hides the probability object, shows the tutorial-only views in place of the normal ones, hides
 * and stops the cover, and opens the result popup.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Lorroren.Common;
using Lorroren.Http;
using Lorroren.NativeInterfaces;

namespace Ralvizo
{
    public class TutorialLeadGacha :TutorialLeadBase
    {
        [SerializeField]
        private RectTransform rectTarget;

        [SerializeField]
        private GameObject objProbability;

        [SerializeField]
        private GameObject[] objNormalView;

        [SerializeField]
        private GameObject[] objTutorialView;

        [SerializeField]
        private ScrollRect scrollRect;

        [SerializeField]
        private PopupButton popupGacha;

        [SerializeField]
        private PopupButton popupGachaResult;

        protected override void actionStart(int StepId)
        {
            if (StepId == CommonConst.USER_GUIDE_STEP_BATTLE_TUTORIAL)
            {
                PlayLead();
            }else if(StepId == CommonConst.USER_GUIDE_STEP_GACHA)
            {
                PlayLeadGachaResult();
            }
        }

        protected override void actionEnd(int StepId)
        {
            if (StepId == CommonConst.USER_GUIDE_STEP_GACHA)
            {
               
            }
        }

        protected override void actionEndAll()
        {
        }

        protected override void setTarget(GameObject obj, int iStepId, int iMiniStepId)
        {
        }

        //
        //ガチャ台詞要素の表示、ターゲットの追従、
        //状態に合わせて表示要素を調整
        //
        void PlayLead()
        {
            objProbability.SetActive(true);
            // The ScrollRect is disabled while the cover follows rectTarget, and nothing in this
            // class enables it again.
            this.scrollRect.enabled = false;
            SetCoverTarget(rectTarget,true);
            this.popupGacha.PopupOpen();
        }

        void PlayLeadGachaResult()
        {
            this.objProbability.SetActive(false);
        
            // Each object in objTutorialView is shown and each object in objNormalView is hidden;
            // empty arrays simply skip their loop.
            for(int i=0,max=objTutorialView.Length;i<max;i++)
            {
                this.objTutorialView[i].SetActive(true);
            }

            for (int i = 0, max = objNormalView.Length; i < max; i++)
            {
                this.objNormalView[i].SetActive(false);
            }

            // Turning off isFollowTarget stops Update from moving the hidden cover, even though
            // the base class still counts the target as set.
            this.rectCover.gameObject.SetActive(false);
            this.isFollowTarget = false;
            this.popupGachaResult.PopupOpen();
        }


    }

}
