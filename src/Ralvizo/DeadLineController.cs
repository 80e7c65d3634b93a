using UnityEngine;

namespace Ralvizo
{
    /// <summary>
    /// カメラにあわせて動かす用のスクリプト（ビルドにあわせた修正で不必要になりそう）
    /// </summary>
    public class DeadLineController : RalvizoSingletonMonoBehaviour<DeadLineController>
    {
        /// <summary>
        /// 本人のトランスフォーム
        /// </summary>
        [SerializeField]
        private Transform transThis;

        /// <summary>
        /// カメラコントローラーにあわせて更新する親のポイントを元に更新する
        /// </summary>
        /// <param name="v3Point"></param>
        public void SetPosition(Vector3 v3Point)
        {
            // Moved by CameraController every frame of the scroll.
            transThis.position = v3Point;
        }
    }
}
