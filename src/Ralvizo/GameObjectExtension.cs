using UnityEngine;

namespace Ralvizo
{
    /// <summary>
    /// GameObject の拡張メソッド
    /// </summary>
    public static class GameObjectExtension
    {
        /// <summary>
        /// 自身がアクティブか (activeSelf)
        /// </summary>
        public static bool GetActive(this GameObject gameObject)
        {
            return gameObject.activeSelf;
        }
    }
}
