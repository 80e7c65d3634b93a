using UnityEngine;

namespace Ralvizo
{
    /// <summary>
    /// デバッグ用フラグビュー.
    /// </summary>
    public class DebugBattleFlagView : MonoBehaviour
    {
        public void Initialize()
        {
            // ページは DebugBattleController.OpenWindowBlock で開く.
            gameObject.SetActive(false);
        }
    }
}
