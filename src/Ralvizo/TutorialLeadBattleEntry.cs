/*
 * Guides the battle entry screen by moving the cover through three targets in order: the top
 * button, rule selection and match. Each actionStart call with the unit-edit guide step advances
 * one stage, and the match stage also opens a popup. Other hooks have no behaviour here.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Lorroren.Common;
using Lorroren.Http;
using Lorroren.NativeInterfaces;

namespace Ralvizo
{
    public class TutorialLeadBattleEntry : TutorialLeadBase 
    {
        
        enum EnumTutorialLead
        {
            None,
            Top,
            SelectRule,
            Match
        };

        [SerializeField]
        private RectTransform rectTargetTop;

        [SerializeField]
        private RectTransform rectTargetSelectRule;

        [SerializeField]
        private RectTransform rectTargetMatch;

        /// <summary>
        /// Starts at None, the enum default, and advances None → Top → SelectRule → Match. Once it
        /// reaches Match, further actionStart calls change nothing.
        /// </summary>
        private EnumTutorialLead enumLead;

        [SerializeField]
        private PopupButton popupMatch;


        protected override void actionStart(int StepId)
        {
            // Only the unit-edit guide step drives this guide; every other step is ignored.
            if (StepId == CommonConst.USER_GUIDE_STEP_UNIT_EDIT)
            {
                if (enumLead == EnumTutorialLead.None)
                {
                    PlayLeadTop();
                }
                else if (this.enumLead == EnumTutorialLead.Top)
                {
                    PlayLeadSelectRule();
                }
                else if(this.enumLead == EnumTutorialLead.SelectRule)
                {
                    PlayLeadMatch();
                }
            }

        }

        protected override void actionEnd(int StepId)
        {
            if (StepId == CommonConst.USER_GUIDE_STEP_BATTLE)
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
        //戦闘形式選択チュートリアル用
        //
        private void PlayLeadTop()
        {
            // A missing target returns without advancing enumLead, so the next call tries this
            // same stage again.
            if (rectTargetTop == null)
                return;

            SetCoverTarget(rectTargetTop,true);
            this.enumLead = EnumTutorialLead.Top;
        }

        private void PlayLeadSelectRule()
        {
            if (rectTargetSelectRule == null)
                return;

            SetCoverTarget(rectTargetSelectRule, true);
            this.enumLead = EnumTutorialLead.SelectRule;
        }

        private void PlayLeadMatch()
        {
            if (rectTargetMatch == null)
                return;

            SetCoverTarget(rectTargetMatch, true);
            this.enumLead = EnumTutorialLead.Match;
            // The match stage opens its popup right after the cover is placed on the match target.
            popupMatch.PopupOpen();
        }
    }

}
