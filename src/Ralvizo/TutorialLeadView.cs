/*
 * A singleton that fans tutorial-lead calls out to every TutorialLeadBase in its serialized list,
 * in list order. For start and target calls it reads the user's current guide step and passes it
 * along, and only when the debug PlayerPrefs flag allows it. End calls take the step id from the
 * caller and always run. Callers use this single object instead of finding the individual leads.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Ralvizo
{
    /// <summary>
    /// チュートリアルリードビュー
    /// </summary>
    public class TutorialLeadView : RalvizoSingletonMonoBehaviour<TutorialLeadView>
    {
        //====================================================================================================
        //インスタンス変数
        //====================================================================================================

        /// <summary>
        /// チュートリアルリード.
        /// </summary>
        [SerializeField]
        private List<TutorialLeadBase> listTutorialBase;

        //====================================================================================================
        //公開メソッド
        //====================================================================================================

        /// <summary>
        /// チュートリアルスタート.
        /// </summary>
        public void PlayTutorialLead()
        {
            // GetInt returns the default 1 when the key is absent, so leads run unless
            // DebugGuideStepStatus has been stored with some other value.
            if(PlayerPrefs.GetInt("DebugGuideStepStatus", 1) == 1)
            {
                var userGuideStepData = new UserGuideStepDataAccess();
                // The step is read fresh on each call, so a step saved by a lead, such as
                // BACK_TO_HOME, affects the next call.
                int iCurrentStepId = userGuideStepData.GetUserGuideStepData(AppUtilty.UserId).stepId;

                for (int i = 0, length = listTutorialBase.Count; i < length; i++)
                {
                    listTutorialBase[i].PlayTutorialLead(iCurrentStepId);
                }
            }
        }

        /// <summary>
        /// チュートリアルエンド.
        /// </summary>
        /// <param name="iStepId"></param>
        public void EndTutorialLead(int iStepId)
        {
            // There is no debug-flag check and no step lookup here: the caller's step id goes to
            // every lead unchanged.
            for (int i = 0, length = listTutorialBase.Count; i < length; i++)
            {
                listTutorialBase[i].EndTutorialLead(iStepId);
            }
        }

        /// <summary>
        /// チュートリアル終了(全ステップ終了時）
        /// </summary>
        public void EndAll()
        {
            for (int i = 0, length = listTutorialBase.Count; i < length; i++)
            {
                listTutorialBase[i].EndAll();
            }
        }

        /// <summary>
        /// チュートリアルでカバー対象にしたいオブジェクトをセット.
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="iMiniStepId"></param>
        public void SetTarget(GameObject obj, int iMiniStepId)
        {
            // This uses the same flag check and step lookup as PlayTutorialLead, so targets are
            // ignored whenever the leads would not be started.
            if(PlayerPrefs.GetInt("DebugGuideStepStatus", 1) == 1)
            {
                var userGuideStepData = new UserGuideStepDataAccess();
                int iCurrentStepId = userGuideStepData.GetUserGuideStepData(AppUtilty.UserId).stepId;

                for (int i = 0, length = listTutorialBase.Count; i < length; i++)
                {
                    listTutorialBase[i].SetTargetObj(obj, iCurrentStepId, iMiniStepId);
                }
            }
        }
    }
}
