using UnityEngine;
using UnityEngine.UI;
using uTools;

#if LORROREN_DEBUG
#endif

namespace Ralvizo
{
    /// <summary>
    /// Battleに使うツリーで1行ごとのPrefabスクリプト.
    /// </summary>
    public class BattleEntryStageListPrefab : MonoBehaviour
    {
        [SerializeField] Text textStageName = null;
        [SerializeField] Image imageStageIcon = null;
        [SerializeField] Image[] imageGimmcik = null;
        [SerializeField] GameObject objNoTrap = null;
        [SerializeField] GameObject objRandomTrap = null;
        [SerializeField] uTweenScale tweenScale = null;

        /// <summary>
        /// 実際に教えてくれるステージマスタ
        /// </summary>
        private BattleTopEntity.StageEntity stageEntity;

        /// <summary>
        /// 親で管理しているステージのリスト
        /// </summary>
        private BattleEntryStageList stageList;

        /// <summary>
        /// 情報更新.
        /// </summary>
        public void SetUI(string strStageName, Sprite[] spriteGimmick, bool isRandom)
        {
            for (int i = 0, max = imageGimmcik.Length; i < max; i++)
            {
                imageGimmcik[i].gameObject.SetActive(false);
            }

            textStageName.text = strStageName;

            if (isRandom == false)
            {
                if (spriteGimmick != null)
                {
                    for (int i = 0, max = spriteGimmick.Length; i < max; i++)
                    {
                        imageGimmcik[i].gameObject.SetActive(true);
                        imageGimmcik[i].sprite = spriteGimmick[i];
                    }
                }

                // トラップがないときはNOTRAPを表示する
                if( spriteGimmick == null || spriteGimmick.Length == 0 )
                {
                    objNoTrap.SetActive(true);
                }
                else
                {
                    objNoTrap.SetActive(false);
                }
                // Random用トラップのオブジェクトは表示させない
                objRandomTrap.SetActive(false);
            }
            else
            {
                // ランダムステージの場合
                objRandomTrap.SetActive(true);
                // トラップがないときはNOTRAPを非表示にする
                objNoTrap.SetActive(false);
            }

        }

        /// <summary>
        /// BattleEntryStageListからステージエンティティを受け取る
        /// </summary>
        /// <param name="stageEntity">Stage entity.</param>
        public void SetData(BattleTopEntity.StageEntity stageEntity, BattleEntryStageList stageList)
        {
            this.stageEntity = stageEntity;
            this.stageList = stageList;
        }

        /// <summary>
        /// ステージリストで使うステージエンティティ
        /// </summary>
        public BattleTopEntity.StageEntity GetData()
        {
            return stageEntity;
        }

        /// <summary>
        /// ステージリストをクリックした時に呼ばれる
        /// </summary>
        public void OnClick()
        {
            stageList.OnClickStage(stageEntity);
        }

        public void StartAnim(int iNum)
        {
            SetUITween(iNum);
            StartTween();
        }

        #region UITween

        /// <summary>
        /// uTween実施
        /// </summary>
        public void StartTween()
        {
            tweenScale.Play(uTools.PlayDirection.Forward);
            tweenScale.ResetBegin();
        }

        /// <summary>
        /// uTween準備
        /// </summary>
        private void SetUITween(int iNum)
        {
            tweenScale.duration = UITweenEntity.Instance.VerticalListAnimation.fListScaleDuration;
            tweenScale.delay = UITweenEntity.Instance.VerticalListAnimation.fListScaleDelay * iNum;
            tweenScale.animationCurve = UITweenEntity.Instance.VerticalListAnimation.animCurveListScale;
            tweenScale.transform.localScale = tweenScale.@from;
        }

        #endregion
    }

}
