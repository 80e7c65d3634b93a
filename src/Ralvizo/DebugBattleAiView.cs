using UnityEngine;

namespace Ralvizo
{
    /// <summary>
    /// デバッグ用AIビュー.
    /// </summary>
    public class DebugBattleAiView : MonoBehaviour
    {
        public void Initialize()
        {
            // ページは DebugBattleController.OpenWindowBlock で開く.
            gameObject.SetActive(false);
        }
    }
}
