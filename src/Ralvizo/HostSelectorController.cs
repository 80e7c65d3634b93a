using UnityEngine;

namespace Ralvizo
{
    /// <summary>
    /// 開発用のホスト選択画面 (HostSelectorManager.HostSelectPrefab に付くコンポーネント).
    /// </summary>
    public class HostSelectorController : MonoBehaviour
    {
    }
}
