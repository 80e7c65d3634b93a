/*
 * Opens the SRDebugger panel from the debug menu and adds 2000 to the sorting order of its
 * canvases. The first ShowDebugPanel finds the panel root, keeps its tab contents container and
 * raises the root canvas. Each later visibility change raises every canvas under that container.
 */
using UnityEngine;
using SRDebugger.UI;
using Lorroren.Common;
using Lorroren.Login;
using SRDebugger;

namespace Ralvizo {
    /// <summary>
    /// SR Debuger コントローラ
    /// </summary>
    public class SRDebugController : MonoBehaviour {

        [SerializeField]
        private DebugMenuManager debugMenuManager;

        private DebugPanelRoot panelRoot;
        private RectTransform container;

        //各パネルのCanvasのソートオーダーに足す数
        private int addSortingOrderNum = 2000;

        /// <summary>
        /// 画面表示
        /// </summary>
        public void ShowDebugPanel() {
            // The sub-menu block is hidden before the panel opens.
            this.debugMenuManager.HideSubMenuButton();

            SRDebug.Instance.ShowDebugPanel();

            SRDebug.Instance.PanelVisibilityChanged += this.OnDebugPanelVisibilityChanged;

            //UIの不可視化などを行うBehaviour
            if (this.panelRoot == null) {
                // This lookup runs only once, and the container it stores is what
                // OnDebugPanelVisibilityChanged reads later.
                this.panelRoot = FindObjectOfType(typeof(DebugPanelRoot)) as DebugPanelRoot;
                this.container = this.panelRoot.TabController.TabController.TabContentsContainer;

                this.addSortingOrder(this.panelRoot.Canvas);
            }
        }

        /// <summary>
        /// ロードが終わったらCanvasを操作する。
        /// PanelVisibilityChanged += OnDebugPanelVisibilityChanged; というように登録しておくと呼び出される。
        /// </summary>
        private void OnDebugPanelVisibilityChanged(bool isVisible) {
            // The true argument includes inactive children, so tab canvases that are not showing
            // yet are raised too.
            Canvas[] existentCanvases = this.container.gameObject.GetComponentsInChildren<Canvas>(true);

            foreach (Canvas canvas in existentCanvases) {
                this.addSortingOrder(canvas);
            }
        }

        private void addSortingOrder(Canvas canvas) {
            // Canvases already at 2000 or more are skipped, so repeated events add the offset only
            // once, e.g. 5 becomes 2005 and then stays at 2005.
            if (canvas.sortingOrder >= this.addSortingOrderNum) {
                return;
            }

            canvas.sortingOrder += this.addSortingOrderNum;
        }
    }
}
