using UnityEngine;

namespace Ralvizo
{
    /// <summary>
    /// カメラが写す最大値を管理するクラス
    /// </summary>
    public class CameraFollowMaxController : RalvizoSingletonMonoBehaviour<CameraFollowMaxController>
    {
        /// <summary>
        /// 本人のトランスフォーム
        /// </summary>
        public Transform transThis;

        /// <summary>
        /// 左の最大値
        /// </summary>
        public Transform transFollowMaxLeft;

        /// <summary>
        /// 右の最大値
        /// </summary>
        public Transform transFollowMaxRight;

        /// <summary>
        /// 上の最大値
        /// </summary>
        public Transform transFollowMaxTop;

        /// <summary>
        /// 下の最大値
        /// </summary>
        public Transform transFollowMaxBottom;

        /// <summary>
        /// カメラコントローラーにあわせて更新する親のポイントを元に更新する
        /// </summary>
        /// <param name="v3Pos"></param>
        public void SetPosition(Vector3 v3Pos)
        {
            // Keeps the follow limits around the camera; the four edge children move with this
            // transform.
            transThis.position = v3Pos;
        }
    }
}
