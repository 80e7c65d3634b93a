/*
 * Runs the quest tutorial lead as a three-stage walk: category, then stage, then the battle start
 * button. It runs only under the START guide step. enumLead records the last stage shown, and each
 * actionStart call moves one stage forward. setTarget lets other code supply the category and
 * stage RectTransforms at runtime through mini steps 1 and 2. actionEnd hides the cover for any
 * step id.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Ralvizo
{
    /// <summary>
    /// クエスト用チュートリアルリード.
    /// </summary>
    public class TutorialLeadQuest : TutorialLeadBase
    {
        /// <summary>
        /// チュートリアルリードの種類
        /// </summary>
        private enum EnumTutorialLead {
            /// <summary>
            /// None is the default value of enumLead, so a new component begins at the category
            /// stage. Quest3 is terminal, because no branch matches it.
            /// </summary>
            None = 0,
            Quest1  = 1,
            Quest2  = 2,
            Quest3  = 3
        }

        /// <summary>
        /// カバーしたい対象
        /// </summary>
        [SerializeField]
        private RectTransform rectTargetCategory;
        /// <summary>
        /// カバーしたい対象
        /// </summary>
        [SerializeField]
        private RectTransform rectTargetStage;
        /// <summary>
        /// カバーをしたい対象
        /// </summary>
        [SerializeField]
        private RectTransform rectTargetButtleStartButton;
        /// <summary>
        /// スクロールリスト
        /// </summary>
        [SerializeField]
        private ScrollRect scrollRectSoloList;

        /// <summary>
        /// チュートリアルリードの種類
        /// </summary>
        private EnumTutorialLead enumLead;

        /// <summary>
        /// スタート時にチュートリアル開始
        /// </summary>
        /// <param name="iStepId"></param>
        protected override void actionStart(int iStepId)
        {
            // Example: the first call runs PlayLeadCategory and sets Quest1, the second runs
            // PlayLeadStage and sets Quest2, and the third runs PlayLeadStartButton and sets
            // Quest3. Calls after that do nothing. Any other step id is ignored.
            if(iStepId == CommonConst.USER_GUIDE_STEP_START) 
            {
                if(enumLead ==  EnumTutorialLead.None) {
                    PlayLeadCategory();
                }
                else if(enumLead == EnumTutorialLead.Quest1) {
                    PlayLeadStage();
                }
                else if(enumLead == EnumTutorialLead.Quest2) {
                    PlayLeadStartButton();
                }
            }
        }

        /// <summary>
        /// 終了
        /// </summary>
        /// <param name="iStepId"></param>
        protected override void actionEnd(int iStepId)
        {
            // The cover object is deactivated whatever step id is passed in.
            rectCover.gameObject.SetActive(false);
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
            // Mini step 1 replaces the category target and mini step 2 replaces the stage target.
            // Other mini steps, and steps other than START, are ignored.
            if(iStepId == CommonConst.USER_GUIDE_STEP_START)
            {
                if(iMiniStepId == 1)
                {
                    SetObjCategory( obj );

                }
                else if(iMiniStepId == 2)
                {
                    SetObjStage( obj );
                }
            }
        }

        /// <summary>
        /// カテゴリーの対象をセット
        /// </summary>
        /// <param name="obj"></param>
        public void SetObjCategory(GameObject obj)
        {
            rectTargetCategory = obj.GetComponent<RectTransform>();
        }

        /// <summary>
        /// ステージの対象をセット
        /// </summary>
        /// <param name="obj"></param>
        public void SetObjStage( GameObject obj)
        {
            rectTargetStage = obj.GetComponent<RectTransform>();
        }

        /// <summary>
        /// チュートリアル開始(カテゴリー選択）
        /// </summary>
        private void PlayLeadCategory()
        {
            // When the target is still null, the method returns before enumLead changes. The next
            // actionStart then tries the category stage again instead of skipping it.
            if(rectTargetCategory == null)
            {
                return;
            }

            // ON
            SetCoverTarget(rectTargetCategory);

            // スクロールOFF
            scrollRectSoloList.enabled = false;

            // カバーの位置補正
            enumLead = EnumTutorialLead.Quest1;

            // The same padding values are used for the category stage and the stage-selection
            // stage.
            SetCoverPadding(5, 0, 13, 0);
        }

        /// <summary>
        /// チュートリアル開始(ステージ選択）
        /// </summary>
        private void PlayLeadStage()
        {
            if(rectTargetStage == null)
            {
                return;
            }

            // ON
            SetCoverTarget(rectTargetStage);

            // スクロールOFF
            scrollRectSoloList.enabled = false;

            // カバーの位置補正
            enumLead = EnumTutorialLead.Quest2;

            SetCoverPadding(5, 0, 13, 0);
        }

        /// <summary>
        /// チュートリアル開始(スタートボタン）
        /// </summary>
        private void PlayLeadStartButton()
        {
            if(rectTargetButtleStartButton == null)
            {
                return;
            }

            // ON
            SetCoverTarget(rectTargetButtleStartButton);

            // The start button stage leaves the list's scroll setting as the earlier stages left
            // it.
            enumLead = EnumTutorialLead.Quest3;
        }

    }
}
