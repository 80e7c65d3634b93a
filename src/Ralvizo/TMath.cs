using UnityEngine;

namespace Ralvizo
{
    public static class TMath
    {
        /// <summary>
        /// 2座標間の角度を求める（0～180、-180～0）
        /// </summary>
        /// <param name="p1">基準の座標</param>
        /// <param name="p2">比較の座標</param>
        public static float GetAim(Vector3 p1, Vector3 p2)
        {
            float dx = p2.x - p1.x;
            float dy = p2.y - p1.y;

            //rad = ATan2((比較のy座標 - 基準のy座標),(比較のx座標 - 基準のx座標))
            float rad = Mathf.Atan2(dy, dx);

            //rad * (180 / π)
            return rad * Mathf.Rad2Deg;
        }
    }
}
