/*
 * Holds the ordered camera stop points and hands them out one at a time. InitPoint appends this
 * object's children in hierarchy order, and GetNextPoint advances a stored index into that list.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Ralvizo
{
    /// <summary>
    /// 移動のポイントを管理するスクリプト
    /// </summary>
    public class CameraMovePointController : RalvizoSingletonMonoBehaviour<CameraMovePointController>
    {
        /// <summary>
        /// 本人のTransfrom
        /// </summary>
        [SerializeField]
        private Transform transThis;

        /// <summary>
        /// 今いるポイントのカウントを管理するための変数
        /// </summary>
        [SerializeField]
        private int iPointNow;

        /// <summary>
        /// 本人の子オブジェクトに分担された
        /// </summary>
        [SerializeField]
        private List<Transform> transListPoint = new List<Transform>();

        /// <summary>
        /// ポイントを配置して、データリストに登録する
        /// </summary>
        public void InitPoint()
        {
            // 配置されているポイントを登録
            for(int i = 0, iLength = transThis.childCount; i < iLength; i ++)
            {
                // Appends to the existing list, so calling InitPoint twice duplicates every point.
                transListPoint.Add(transThis.GetChild(i));
            }
        }

        /// <summary>
        /// ポイントを更新して次のポイントを流す（ポイントが無い場合はnull）
        /// </summary>
        /// <returns></returns>
        public Transform GetNextPoint()
        {
            // For example, with 3 points and the index at 2, the index becomes 3, is moved back to
            // 2 and null is returned. Every later call also returns null.
            iPointNow++;

            if( iPointNow >= transListPoint.Count)
            {
                iPointNow--;
                return null;
            }

            return transListPoint[iPointNow];
        }

        /// <summary>
        /// 現在いるポイントのカウントを渡す関数（敵出現に使用）
        /// </summary>
        /// <returns>int iNowPoint</returns>
        public int GetNowPointNumber()
        {
            return iPointNow;
        }
    }
}
