using UnityEngine;

namespace Ralvizo
{
    /// <summary>
    /// カメラに合わせて動く場所にアサインする用、敵のポップ演出等に使用するポイントを適用させるクラス
    /// 各ポイントにカメラコントローラーのポジションを親として登録して変わっています。
    /// </summary>
    public class MovePointSettingController : RalvizoSingletonMonoBehaviour<MovePointSettingController>
    {

        /// <summary>
        /// 本人のトランスフォーム
        /// </summary>
        public Transform transThis;

        /// <summary>
        /// カメラが写す範囲の左端
        /// </summary>
        public Transform transResponeCheckPointLeft;

        /// <summary>
        /// カメラが写す範囲の右端
        /// </summary>
        public Transform transResponeCheckPointRight;

        /// <summary>
        /// カメラが写す範囲の上端
        /// </summary>
        public Transform transResponeCheckPointTop;

        /// <summary>
        /// カメラが写す範囲の下端
        /// </summary>
        public Transform transResponeCheckPointBottom;

        /// <summary>
        /// カメラコントローラーにあわせて更新する親のポイントを元に更新する
        /// </summary>
        /// <param name="v3Pos"></param>
        public void SetPosition(Vector3 v3Pos)
        {
            // Moving this moves the four edge children that CameraController passes to the spawn
            // checks.
            transThis.position = v3Pos;
        }
    }
}
