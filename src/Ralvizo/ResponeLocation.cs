/*
 * Holds respawn Transforms and, one frame after CheckPoint starts, replaces any that lie below the
 * given bottom bound. Each replacement is a point inside the given top, bottom, left and right
 * bounds, taken from listTransMovePoint. There, each MovePoint group holds a list indexed in
 * parallel with responeLocationList.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Ralvizo
{
    public class ResponeLocation : RalvizoSingletonMonoBehaviour<ResponeLocation>
    {
        /// <summary>
        /// リスポーン位置情報一覧
        /// </summary>
        public List<Transform> responeLocationList = new List<Transform>();
        [SerializeField]
        List<MovePoint> listTransMovePoint;

        /// <summary>
        /// 直した位置情報チェック
        /// </summary>
        public IEnumerator CheckPoint(Transform transTop, Transform transBottom, Transform transLeft, Transform transRight)
        {
            
            // Waits one frame before reading positions.
            yield return null;

            var len = responeLocationList.Count;

            for (int i = 0; i < len; i++)
            {
                var transRespone = responeLocationList[i];
                var v3Res = transRespone.position;

                if (v3Res.y < transBottom.position.y)
                {
                    // 下に落ちた
                    responeLocationList[i] = SerachInnerPoint(i, transTop, transBottom, transLeft, transRight);
                }
            }

        }

        // 内部ポイントを取得
        private Transform SerachInnerPoint(int iLow, Transform transTop, Transform transBottom, Transform transLeft, Transform transRight)
        {

            for (int i = 0, len = listTransMovePoint.Count; i < len; i++)
            {
                // Indexed by the respawn index, so every group's list must be at least as long as
                // responeLocationList.
                var v3Pos = listTransMovePoint[i].listTransMovePoint[iLow].position;

                var fMaxTop = transTop.position.y;
                var fmaxBottom = transBottom.position.y;
                var fmaxLeft = transLeft.position.x;
                var fmaxRight = transRight.position.x;

                // 内部か確認
                if (fMaxTop >= v3Pos.y
                    && fmaxBottom <= v3Pos.y
                    && fmaxLeft <= v3Pos.x
                    && fmaxRight >= v3Pos.x)
                {
                    // Bounds are inclusive and groups are tried in order. For example, with bottom
                    // -5, a group 0 point at y -6 is skipped and a group 1 point at y 1 within the
                    // x range is returned.
                    return listTransMovePoint[i].listTransMovePoint[iLow];
                }
            }
            // If no group has an inside point, the original respawn Transform is kept.
            return responeLocationList[iLow];
        }

        [System.Serializable]
        public class MovePoint
        {
            public List<Transform> listTransMovePoint;
        }
    }
}
