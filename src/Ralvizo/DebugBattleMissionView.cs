using UnityEngine;

namespace Ralvizo
{
    /// <summary>
    /// デバッグ用ミッションビュー.
    /// </summary>
    public class DebugBattleMissionView : MonoBehaviour
    {
        public void Initialize()
        {
            // ページは DebugBattleController.OpenWindowBlock で開く.
            gameObject.SetActive(false);
        }
    }
}
