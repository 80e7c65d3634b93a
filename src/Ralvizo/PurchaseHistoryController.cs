/*
 * Runs the purchase history page, which has two tabbed lists: coin gains (PurchaseHistoryGetList)
 * and coin spending (PurchaseHistoryCostList). Show resets the tabs so the first is selected,
 * clears both grids, points PopupManager at this page's popup host and starts both list
 * coroutines. The confirmation popup reads its coin totals from the gain list's log data, so it
 * depends on that list having finished loading. Back navigation closes the topmost active popup if
 * there is one, and otherwise returns to the purchase page.
 */
using System.Collections;
using UnityEngine;
using Lorroren.Purchase.Server;
using UnityEngine.UI;

namespace Ralvizo
{
    public class PurchaseHistoryController : PageRoot
    {
        /// <summary>
        /// 購入ログが表示される Popup の内部構造.
        /// </summary>
        public GameObject PupupInner;
        /// <summary>
        /// 購入履歴リスト
        /// </summary>
		public PurchaseHistoryGetList purchaseHistoryGetList;
		/// <summary>
		/// Second tab's list, showing coin spending and filled from its own spent-log data.
		/// </summary>
		public PurchaseHistoryCostList purchaseHistoryCostList;
        /// <summary>
        /// 確認画面
        /// </summary>
        [SerializeField]
        private GameObject popupPurchaseConfirmation;

        [SerializeField]
        private Toggle tabToggle1;
        [SerializeField]
        private Toggle tabToggle2;

        /// <summary>
        /// The tabs are reset before base.Show, and the list coroutines start only after the grids
        /// are cleared and the loading indicator is on.
        /// </summary>
        public override void Show(object[] parameters = null)
        {
            this.initDisplay();
            base.Show();

            // リストのデータを削除
            this.listResetData();

            // PopupManager に Popup の内部構造を設定する.
            PopupManager.Instance.SetObjInner(PupupInner);

            PopupManager.Instance.SetActiveLoading(true);

            // Runs as a coroutine on this page, so the list loading continues after Show has
            // returned.
            StartCoroutine(this.CreateList());
        }

        private void initDisplay()
        {
            this.tabToggle1.isOn = true;
            this.tabToggle2.isOn = false;
        }

        /// <summary>
        /// Starts the gain-list load, waits one frame, then starts the spent-list load; it does not
        /// wait for either to finish before turning the shared loading indicator off, and each list
        /// instead covers its area with its own mask while loading.
        /// </summary>
        private IEnumerator CreateList()
        {
            StartCoroutine(this.purchaseHistoryGetList.Initialize());
            yield return 0;
            StartCoroutine(this.purchaseHistoryCostList.Initialize());

            PopupManager.Instance.SetActiveLoading(false);
        }

        /// <summary>
        /// リストから子のオブジェクトの削除.
        /// </summary>
        private void listResetData()
        {
			// Destroy is deferred to the end of the frame, so the index loop visits every child.
			for (int i = 0; i < purchaseHistoryGetList.transform.childCount; i++)
            {
				GameObject.Destroy( purchaseHistoryGetList.transform.GetChild(i).gameObject);
            }
			for (int i = 0; i < purchaseHistoryCostList.transform.childCount; i++)
			{
				GameObject.Destroy( purchaseHistoryCostList.transform.GetChild(i).gameObject);
			}
        }

        /// <summary>
        /// ボタンからページ遷移
        /// deststr:遷移先ページ名を入れます
        /// </summary>
        public void ChangePage(string strPage)
        {
            SoundManager.Instance.Play(Sound.Main.Se_Ui_Select);

            PageSwitcher.Instance.SwitchPage(strPage);
        }

        /// <summary>
        /// 戻るボタン
        /// </summary>
        public override void BackPage()
        {
            // AppErrorPopupの場合は何もしない
            if (AppErrorPopupController.FindObjectsOfType<AppErrorPopupController>().Length > 0)
            {
                return;
            }
            // Unlike the purchase page, this closes only the newest active popup and returns, so
            // one back press removes one popup.
            for (int i = PopupManager.Instance.objListViewingPopup.Count; i > 0; i--)
            {
                if (PopupManager.Instance.objListViewingPopup[i - 1].GetComponent<PopupInner>().isActiveAndEnabled)
                {
                    PopupManager.Instance.objListViewingPopup[i - 1].GetComponent<PopupInner>().ClosePopup();
                    return;
                }
            }
            SoundManager.Instance.Play(Sound.Main.Se_Ui_Decide);
            // Always goes to "PurchasePage" by name, not back through the page history.
            PageSwitcher.Instance.SwitchPage("PurchasePage");
            return;
        }

		/// <summary>
		/// タブを切り替えるサウンド
		/// </summary>
		public void OnClickTabSound()
		{
			SoundManager.Instance.Play(Sound.Main.Se_Ui_Select);
		}

		/// <summary>
		/// 確認画面を開く
		/// </summary>
		public void OpenPopUpPurchaseConfirmation()
		{
			// Total is set by PurchaseGetLogData.Initialize, so this requires the gain list to
			// have finished loading.
			popupPurchaseConfirmation.GetComponent<PurchaseHistoryLogPopupView>().SetUI(this.purchaseHistoryGetList.PurchaseGetLogData.Total);
			PopupManager.Instance.MakePopup("ダイヤ確認", this.popupPurchaseConfirmation, PopupManager.EnumTitle.On);
		}
    }
}
