/*
 * One entry in a battle player ranking list: it shows a unit sprite and a coloured name and slides
 * to a new rank slot over time. SetData must run before SetNewRank, because the target position
 * comes from the parent list's GetMovePoint. SetNewRank only starts a move, and MovePoint must
 * then be called repeatedly to advance it and commit the new rank.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Ralvizo
{
    public class BattleUIPlayerListBlockPrefab : MonoBehaviour
    {
        public Transform transThis;
        [SerializeField]
        private Image imageUnit;
        [SerializeField]
        private Text textName;
        public int iRank = 6;
        private bool isMove;
        private Vector3 v3StartPos;
        private Vector3 v3EndPos;
        private float fStartTime;
        private float fMoveDuration;
        private BattleUIPlayerListBlock playerListBlock;
        public int iNewRank = 6;

        /// <summary>
        /// UI 업데이트
        /// </summary>
        public void SetUI(Sprite spriteUnit, string strName, Color colorName)
        {
            // A null sprite keeps the previous image, while the name and colour still update.
            if (spriteUnit != null)
            {
                imageUnit.sprite = spriteUnit;
            }

            textName.text = strName;
            textName.color = colorName;
        }

        /// <summary>
        /// 이동 시간과 상위 리스트를 설정
        /// </summary>
        public void SetData(float fMoveDuration, BattleUIPlayerListBlock playerListBlock)
        {
            this.fMoveDuration = fMoveDuration;
            this.playerListBlock = playerListBlock;
        }

        /// <summary>
        /// 포인트 이동 관련 업데이트
        /// </summary>
        public void MovePoint()
        {
            if (isMove)
            {
                float fTemp = Time.timeSinceLevelLoad - fStartTime;
                if (fTemp > fMoveDuration)
                {
                    transThis.localPosition = v3EndPos;
                    isMove = false;
                    // iRank changes only when the move ends, so rank requests made during a move
                    // are dropped rather than queued.
                    iRank = iNewRank;
                }
                else
                {
                    // Elapsed time over duration gives the lerp fraction; for example, 0.25s into
                    // a 0.5s move puts the block halfway.
                    float fPoint = fTemp / fMoveDuration;
                    transThis.localPosition = Vector3.Lerp(v3StartPos, v3EndPos, fPoint);
                }
            }
        }

        /// <summary>
        /// 새 랭크를 설정
        /// </summary>
        public void SetNewRank(int iNewRank)
        {
            //서로 랭크가 다르면 
            if (iNewRank != iRank && !isMove)
            {
                isMove = true;
                // The move starts from the current position, not from the old rank slot.
                v3StartPos = transThis.localPosition;
                v3EndPos = playerListBlock.GetMovePoint(iNewRank);
                fStartTime = Time.timeSinceLevelLoad;
                this.iNewRank = iNewRank;
            }
        }

        /// <summary>
        /// 켜는 것인가
        /// </summary>
        public void SetActive(bool isActive)
        {
            gameObject.SetActive(isActive);
        }
    }
}
