/*
 * Scales a direction arrow by a factor relative to the size captured in Init. All scales both axes
 * by the factor, while Height keeps y at the starting size and scales only x. Init must run before
 * SetScale, or the starting size stays 1.
 */
using UnityEngine;

namespace Ralvizo
{
    /// <summary>
    /// アプリからVRにすると操作方向を表示する矢印の表示サイズが小さくて見えなかったので大きさを変える処理になった
    /// </summary>
    public class InputArrow : MonoBehaviour
    {
        public enum EnumResize
        {
            All,
            Height,
        }
        public EnumResize enumResize;
        public Transform transThis;
        private float fStartScale = 1;
        Vector3 scale;

        public void Init()
        {
            // Only the y scale is captured, and it serves as the base for both axes. For example,
            // a start of 0.5 with a factor of 2 gives 1 on each scaled axis.
            fStartScale = transThis.localScale.y;
        }

        /// <summary>
        /// 拡大係数をかける
        /// </summary>
        /// <param name="fSize"></param>
        public void SetScale(float fSize)
        {
            if (enumResize == EnumResize.All)
            {
                scale.x = fSize * fStartScale;
                scale.y = fSize * fStartScale;
                // z is set to 1 whatever the original z scale was.
                scale.z = 1;
                transThis.localScale = scale;
            }
            else if (enumResize == EnumResize.Height)
            {
                scale.x = fSize * fStartScale;
                scale.y = fStartScale;
                scale.z = 1;
                transThis.localScale = scale;
            }
        }
    }
}
