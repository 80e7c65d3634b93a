/*
 * Shows a tug-of-war gauge between the two teams. SetUISliderTeam picks which of two sliders is
 * visible and records the player's side. SetUISlider turns the point difference into a value
 * around 0.5, scaled and clamped by DataEntity settings. It writes that value to the recorded
 * side's slider and passes the points to the texts in left-right order. Update cycles the spark
 * sprites on both sides.
 */
using Lorroren.Common;
using UnityEngine;
using UnityEngine.UI;


namespace Ralvizo
{
    /// <summary>
    /// チームのスライダー　本体
    /// </summary>
    public class BattleUITeamPoint : RalvizoSingletonMonoBehaviour<BattleUITeamPoint>
    {
        // ============================================================
        // 変数定義
        // ============================================================

        // 自分側のスライダー
        [SerializeField]
        Slider sliderAllyLeft;

        // 敵側のスライダー
        [SerializeField]
        Slider sliderAllyRight;

        [SerializeField]
        private Sprite[] spriteSpark;

        [SerializeField]
        private Image imageSparkLeft;

        [SerializeField]
        private Image imageSparkRight;

        [SerializeField]
        private Text textLeftPoint;

        [SerializeField]
        private Text textRightPoint;


        // 自分が左側のチームか
        private bool isMyTeamLeft;

        // アニメ_文字カウント
        private int iTimeCount;

        // アニメ_文字カウント
        private int iSpriteCount;

        private void Update()
        {
            SetUISpriteAnimSpark();
        }

        /// <summary>
        /// 火花
        /// </summary>
        private void SetUISpriteAnimSpark()
        {
            // The animation counts frames, not time: the counter passes 5 on every sixth frame, so
            // the spark speed follows the frame rate. Indices cycle from 0 to 3, so spriteSpark
            // needs at least four sprites.
            iTimeCount++;

            if (iTimeCount > 5)
            {
                // イメージセット
                imageSparkLeft.sprite = spriteSpark[iSpriteCount];
                imageSparkRight.sprite = spriteSpark[iSpriteCount];

                // スプライトのカウント
                iSpriteCount++;

                // スプライトカウント制限
                if (iSpriteCount >= 4)
                {
                    iSpriteCount = 0;
                }

                iTimeCount = 0;
            }
        }

        /// <summary>
        /// アチームのリスト
        /// </summary>
        /// <param name="isMyTeamLeft"> 自分のチームが左側ならTrue </param>
        public void SetUISliderTeam(bool isMyTeamLeft)
        {
            // 左側のチーム
            if (isMyTeamLeft)
            {
                // 左側にセット
                sliderAllyLeft.gameObject.SetActive(true);
                sliderAllyRight.gameObject.SetActive(false);
            }
            // 右側のチーム
            else
            {
                // 右側にセット
                sliderAllyLeft.gameObject.SetActive(false);
                sliderAllyRight.gameObject.SetActive(true);
            }

            // SetUISlider reads this flag. Until this method is called the flag is false, and the
            // right slider is used.
            this.isMyTeamLeft = isMyTeamLeft;
        }

        /// <summary>
        /// スライダー量を決める
        /// </summary>
        /// <param name="iAllyPoint"> 自分のチームのポイント </param>
        /// <param name="iEnemyPoint"> 相手のチームのポイント </param>
        public void SetUISlider(int iAllyPoint, int iEnemyPoint)
        {
            // どちらの値も0の場合
            int iPoint = iAllyPoint + iEnemyPoint;
            // With no points yet, both sliders sit in the middle and both texts show 0.
            if (iPoint == 0)
            {
                // 値を決める
                sliderAllyLeft.value = 0.5f;
                sliderAllyRight.value = 0.5f;

                // テキストポイントが有効な時
                SetUIPoint(0, 0);
            }
            else
            {
                // 自分のチームから相手のチームを引く
                int iCalPoint = iAllyPoint - iEnemyPoint;

                // 距離取り
                float fDistance = (float)iCalPoint / (float)DataEntity.Instance.iPointMaxDistance;

                // ゲージが最大値取りするように変更
                fDistance = ((DataEntity.Instance.fPointGuageMaxRange - 0.5f)
                             * fDistance) + 0.5f;

                // sliderの値制限
                if (fDistance > DataEntity.Instance.fPointGuageMaxRange)
                {
                    // Example with iPointMaxDistance 10 and fPointGuageMaxRange 0.9: ally 7 and
                    // enemy 2 give 5 / 10 = 0.5, then 0.4 * 0.5 + 0.5 = 0.7. A difference of 20
                    // gives 1.3, clamped to 0.9. A difference of -20 is clamped to the lower bound
                    // of 0.1.
                    fDistance = DataEntity.Instance.fPointGuageMaxRange;
                }
                else if (fDistance < 1 - DataEntity.Instance.fPointGuageMaxRange)
                {
                    // Only the slider on the player's recorded side is written below. When the
                    // player's team is on the right, the points are swapped for the texts, so the
                    // left text shows the left side's points.
                    fDistance = 1 - DataEntity.Instance.fPointGuageMaxRange;
                }

                // 左側のチームだった場合
                if (isMyTeamLeft)
                {
                    // ゲージの数がプラスの値が出る方がいいため-にしては駄目
                    // ※入りを逆にする
                    sliderAllyLeft.value = fDistance;

                    // テキストポイントが有効な時
                    SetUIPoint(iAllyPoint, iEnemyPoint);
                }
                // 右側のチームだった場合
                else
                {
                    // ※入りを逆にする
                    sliderAllyRight.value = fDistance;

                    // テキストポイントが有効な時
                    SetUIPoint(iEnemyPoint, iAllyPoint);
                }
            }
        }

        /// <summary>
        /// ポイントの数字を表示
        /// </summary>
        /// <param name="Left"> 左側のポイント </param>
        /// <param name="Right"> 右側のポイント </param>
        public void SetUIPoint(int Left, int Right)
        {
            // テキストポイントが有効な時
            if (textLeftPoint != null)
            {
                // The texts are optional: when textLeftPoint is unassigned, nothing is written.
                textLeftPoint.text = Left.ToString();
                textRightPoint.text = Right.ToString();
            }
        }
    }
}
