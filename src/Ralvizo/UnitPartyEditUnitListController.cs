/*
 * Drives the unit list page for editing a party. Show routes popups to this page's container,
 * builds the list from the page parameters, sets the title from the current deck type and starts
 * the tutorial lead. The back button works in priority order: an open error popup blocks it, then
 * the unit detail popup closes, then the topmost active popup, and only then the list's own back
 * action runs. Sorting goes through a popup built from a serialized prefab, and ExecSort hands the
 * chosen model to the list.
 */
namespace Ralvizo
{
    using UnityEngine;
    using UnityEngine.UI;
    using Lorroren;

    /// <summary>
    /// ユニットパーティ編集ユニット一覧画面Controller
    /// </summary>
    public class UnitPartyEditUnitListController : PageRoot, IUnitSortPopUpEventHandler
    {
        #region SeriaizeField
        [SerializeField] public UnityEngine.GameObject PupupInner; //ポップアップ表示共通用オブジェクト
        [SerializeField] public UnitPartyEditUnitList unitList; //ユニット一のリストのスクリプトのオブジェクト
        [SerializeField] public FooterController footerController; //フッターコントローラー
        [SerializeField] public UnityEngine.UI.Text titleText;  //タイトルテキスト
        #endregion SerializeField

        #region Serialize
        #endregion Serialize

        #region PrivateField
        [SerializeField]
        private GameObject popupUnitSort = null;
        #endregion PrivateField

        #region UnityMethod

        #endregion UnityMethod

        #region PublicMethod

        /// <summary>
        /// ユニットパーティリスト編集初期表示メソッド
        /// </summary>
        public override void Show(object[] parameters = null)
        {
            // base.Show is called without the parameters; they reach only MakeList, after popups
            // have been pointed at PupupInner.
            base.Show();
            RalvizoSingletonMonoBehaviour<PopupManager>.Instance.SetObjInner(PupupInner);
            this.unitList.MakeList(parameters);
            this.UpdateTitleText();
            RalvizoSingletonMonoBehaviour<TutorialLeadView>.Instance.PlayTutorialLead();
        }

        /// <summary>
        /// 戻るボタン制御
        /// </summary>
        public override void BackPage()
        {
            //エラーポップアップが表示されてるなら抜ける
            if (FindObjectsOfType<AppErrorPopupController>().Length > 0) return;

            //ユニット詳細ポップアップのみ特別処理
            PopupUnitDetail popupUnitDetail = (PopupUnitDetail)FindObjectOfType(typeof(PopupUnitDetail));
            // The open detail popup is closed with its own tween and its effect cover turned off,
            // and the press is consumed here.
            if (popupUnitDetail != null && popupUnitDetail.isOpen)
            {
                popupUnitDetail.CloseTweenScale();
                popupUnitDetail.SetActiveUnitBackEffCover(false);
                return;
            }

            //表示中PopUpがあるなら、そのPopupを閉じて抜ける
            for (int i = RalvizoSingletonMonoBehaviour<PopupManager>.Instance.objListViewingPopup.Count; i > 0; i--)
            {
                // The loop runs from the last entry to the first, so the most recently added
                // active popup is closed. Inactive entries are skipped, and at most one popup
                // closes per press.
                PopupInner popup = RalvizoSingletonMonoBehaviour<PopupManager>.Instance.objListViewingPopup[i - 1].GetComponent<PopupInner>();
                if (popup.isActiveAndEnabled == true)
                {
                    RalvizoSingletonMonoBehaviour<PopupManager>.Instance.objListViewingPopup[i - 1].GetComponent<PopupInner>().ClosePopup();
                    return;
                }
            }

            // Reached only when no popup was closed above.
            this.unitList.OnClickBackPage();
        }

        #endregion PublicMethod

        #region PrivateMethod
        /// <summary>
        /// 初期表示処理
        /// </summary>
        void OnEnable()
        {
            // Runs on every enable, not only the first, so the footer is shown again each time the
            // page becomes active.
            this.ToggleFooter();
        }

        /// <summary>
        /// フッター表示
        /// </summary>
        private void ToggleFooter()
        {
            this.footerController.ToggleFooter(true);
        }

        /// <summary>
        /// タイトルテキストの更新表示
        /// </summary>
        private void UpdateTitleText()
        {
            // Deck types other than Main, Sub1 and Sub2 leave the title text unchanged.
            switch (RalvizoSingletonMonoBehaviour<UnitPageManager>.Instance.deckType)
            {
                case UnitDeckType.Main:
                    this.titleText.text = Lorroren.Localize.T.Get().GetString("メイン選択");
                    break;
                case UnitDeckType.Sub1:
                    this.titleText.text = Lorroren.Localize.T.Get().GetString("サブ1選択");
                    break;
                case UnitDeckType.Sub2:
                    this.titleText.text = Lorroren.Localize.T.Get().GetString("サブ2選択");
                    break;
            }
        }

        public void OnPopupUnitSort()
        {
            // Opens the sort popup with its title shown and the popupUnitSort prefab as its
            // content.
            RalvizoSingletonMonoBehaviour<PopupManager>.Instance.MakePopup(
                "ユニットソート", this.popupUnitSort, PopupManager.EnumTitle.On, null);
        }

        /// <summary>
        /// ソートを実行して、一覧を更新する
        /// </summary>
        /// <param name="model"></param>
        public void ExecSort(UnitSortMenuModel model)
        {
            // Called back with the chosen sort model; filtering and reordering are left to the
            // list.
            this.unitList.SortFilter(model);
        }

        #endregion PrivateMethod

    }
}
