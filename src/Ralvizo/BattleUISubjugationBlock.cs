/*
 * Shows each team's defeat count as two digit images, picking sprites from spriteArrayPoint and
 * playing a scale pop when a side's value changes. Each side caches the last value drawn, so
 * repeating the same value does nothing. InitData swaps the background sprites when the player's
 * team is on the right. The infinite toggles replace a side's digits with a separate object.
 */
using UnityEngine;
using UnityEngine.UI;
using Lorroren.Common;
using uTools;

namespace Ralvizo
{
    /// <summary>
    /// 撃破数
    /// </summary>
    public class BattleUISubjugationBlock : MonoBehaviour
    {
        [SerializeField]
        private Image imageBgLeft;

        [SerializeField]
        private Image imageBgRight;

        [SerializeField]
        private Image imageLeft10;

        [SerializeField]
        private Image imageLeft1;

        [SerializeField]
        private Image imageRight10;

        [SerializeField]
        private Image imageRight1;

        [SerializeField]
        private uTweenScale tweenScaleLeft;

        [SerializeField]
        private uTweenScale tweenScaleRight;

        [SerializeField]
        private GameObject objInfiniteLeft;

        [SerializeField]
        private GameObject objInfiniteRight;

        /// <summary>
        /// Indexed by digit value, so it needs sprites for 0 through 9.
        /// </summary>
        [SerializeField]
        private Sprite[] spriteArrayPoint;

        [SerializeField]
        private Sprite spriteMyTeam;

        [SerializeField]
        private Sprite spriteEnemyTeam;

        // ポイント前と同じ
        private int iPointLeft = -1;
        /// <summary>
        /// Both caches start at -1 so the first call draws its value, even 0.
        /// </summary>
        private int iPointRight = -1;

        /// <summary>
        /// ポイント初期化
        /// </summary>
        /// <param name="isMyTeamLeft"> 自分のチームが左側ならTrue </param>
        public void InitData(bool isMyTeamLeft)
        {
            // 本番設定に戻す
            if (!isMyTeamLeft)
            {
                // Only the right-side case changes sprites. When the team is on the left, the
                // backgrounds set in the inspector stay.
                imageBgLeft.sprite = spriteEnemyTeam;
                imageBgRight.sprite = spriteMyTeam;
            }
        }

        /// <summary>
        /// 左チーム
        /// </summary>
        /// <param name="iPoint"> ポイント </param>
        public void SetUIPointLeft(int iPoint)
        {
            // 同じポイントの場合は比べない
            if (iPointLeft != iPoint)
            {
                // 10の位を求める
                int i10Point = iPoint / 10;
                // 1の位を求める
                int i1Point = (iPoint - (i10Point * 10));

                // Only 0 to 99 can be drawn; 47 splits into 4 and 7. A value of 100 gives a tens
                // digit of 10, and -5 gives a ones digit of -5. Both return before the cache is
                // updated, so the same value is checked again on the next call.
                if (i10Point < 0 || 9 < i10Point)
                {
                    return;
                }

                if (i1Point < 0 || 9 < i1Point)
                {
                    return;
                }

                imageLeft10.sprite = spriteArrayPoint[i10Point];
                imageLeft1.sprite = spriteArrayPoint[i1Point];

                // アニメ再生
                tweenScaleLeft.ResetBegin();
                // The scale tween is restarted on each change.
                tweenScaleLeft.Play(PlayDirection.Forward);

                // ポイント前の代入
                iPointLeft = iPoint;
            }
        }

        /// <summary>
        /// 右チーム
        /// </summary>
        /// <param name="iPoint"> ポイント </param>
        public void SetUIPointRight(int iPoint)
        {
            // 同じポイントの場合は比べない
            if (iPointRight != iPoint)
            {
                // 10の位を求める
                int i10Point = iPoint / 10;
                // 1の位を求める
                int i1Point = (iPoint - (i10Point * 10));

                // The same range rules apply as on the left side.
                if (i10Point < 0 || 9 < i10Point)
                {
                    return;
                }

                if (i1Point < 0 || 9 < i1Point)
                {
                    return;
                }

                imageRight10.sprite = spriteArrayPoint[i10Point];
                imageRight1.sprite = spriteArrayPoint[i1Point];

                // アニメ再生
                tweenScaleRight.ResetBegin();
                tweenScaleRight.Play(PlayDirection.Forward);

                // ポイント前の代入
                iPointRight = iPoint;
            }
        }

        /// <summary>
        /// Infinite mode hides both digits. Switching it off shows them again with the last sprites
        /// drawn.
        /// </summary>
        public void SetActiveInfiniteLeft(bool isActive)
        {
            objInfiniteLeft.SetActive(isActive);
            imageLeft1.gameObject.SetActive(!isActive);
            imageLeft10.gameObject.SetActive(!isActive); 
        }
        public void SetActiveInfiniteRight(bool isActive)
        {
            objInfiniteRight.SetActive(isActive);
            imageRight1.gameObject.SetActive(!isActive);
            imageRight10.gameObject.SetActive(!isActive);
        }
    }
}
