// Stand-in for the SRDebugger in-game debug panel: showing it builds a bare panel object
// (DebugPanelRoot with its Canvas and tab container) once and reports the visibility change on the
// next frame, as the real panel does after loading.
using UnityEngine;
using SRDebugger.UI;
using SRDebugger.UI.Controls;

namespace SRDebugger
{
    public delegate void VisibilityChangedDelegate(bool isVisible);

    public interface IDebugService
    {
        event VisibilityChangedDelegate PanelVisibilityChanged;

        void ShowDebugPanel(bool requireEntryCode = true);
    }

    class DebugService : IDebugService
    {
        DebugPanelRoot panel;

        public event VisibilityChangedDelegate PanelVisibilityChanged;

        /// <summary>
        /// The requireEntryCode argument is ignored and no entry-code prompt appears, whereas
        /// SRDebugger can ask for the entry code first when that option is enabled in its settings.
        /// </summary>
        public void ShowDebugPanel(bool requireEntryCode = true)
        {
            if (panel == null)
            {
                var root = new GameObject("SRDebugger");
                root.AddComponent<Canvas>();
                var tabs = new GameObject("TabController");
                tabs.transform.SetParent(root.transform);
                var contents = new GameObject("TabContents");
                contents.transform.SetParent(tabs.transform);
                tabs.AddComponent<SRTabController>().container = contents.AddComponent<RectTransform>();
                panel = root.AddComponent<DebugPanelRoot>();
            }
            panel.gameObject.SetActive(true);
            panel.pendingShow = () => { if (PanelVisibilityChanged != null) PanelVisibilityChanged(true); };
        }
    }

    public static class SRDebug
    {
        static readonly IDebugService instance = new DebugService();

        public static IDebugService Instance { get { return instance; } }
    }
}

namespace SRDebugger.UI
{
    public class DebugPanelRoot : MonoBehaviour
    {
        internal System.Action pendingShow;

        public Canvas Canvas { get { return GetComponent<Canvas>(); } }

        public SRTabController TabController { get { return GetComponentInChildren<SRTabController>(); } }

        void Update()
        {
            var show = pendingShow;
            pendingShow = null;
            if (show != null) show();
        }
    }
}

namespace SRDebugger.UI.Controls
{
    public class SRTabController : MonoBehaviour
    {
        internal RectTransform container;

        public SRTabController TabController { get { return this; } }

        public RectTransform TabContentsContainer { get { return container; } }
    }
}
