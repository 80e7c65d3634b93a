/*
 * Builds and runs the item list page: Show caches item master data, turns the user's item records
 * into models, then a coroutine loads each distinct icon texture and instantiates one icon cell
 * per model, staggered by row. Sorting and filtering never rebuild cells; SortFilter narrows the
 * full model list and hands the passing user item ids to ItemSortUtility together with the
 * existing cells. Icon taps reach OpenPopUpItemInfo through the IItemPopUpEventHandler interface,
 * which opens either a unit-info popup for category 6 items or the general item popup. The
 * remaining button handlers play the decide sound and switch pages, and BackPage closes the
 * topmost active popup before leaving for the menu.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Lorroren.ResourceManager;
using Lorroren.Common;

namespace Ralvizo
{

    /// <summary>
    /// ItemController
    /// </summary>
    public class ItemController : PageRoot, IItemPopUpEventHandler
    {
        /// <summary>
        /// Item category value that sends OpenPopUpItemInfo to the unit-info popup instead of the
        /// general item popup; ItemIconButtonModel uses the same value to decide whether to look up
        /// linked units.
        /// </summary>
        private const int CATEGORY_TYPE_SEALSTONE = 6;

        /// <summary>
        /// メンバー変数
        /// </summary>

        public string PopUpTitleUnitInfo = string.Empty;

        public string PopUpTitleItemSort = string.Empty;

        //ポップアップ内のページオブジェクト
        public GameObject PupupInner;
        //ソートボタンオブジェクト
        public Button SortButton;
        //ポップアップ項目のオブジェクト
        public GameObject PopUpContentItemSort;
        //詳細ポップアップ項目
        public GameObject PopUpContentItemInfo;
        //転生ポップアップ項目
        public GameObject PopUpContentUnitInfo;
        //レイアウトのオブジェクト
        public GridLayoutGroup girdListGrid;
        //ソートボタンViewのオブジェクト
        public ItemSortButtonView ItemSortButtonView;
        //リストを生成するプレハブ
        public GameObject ItemListPrefab;

        //リストを生成するオブジェクト
        public GameObject ListGeneratePoint;

        //トップ見美テンプレートのオブジェクト
        public ItemTopView topItemView;

        //リストを生成するオブジェクト
        public List<ItemIconButtonView> itemCellList = new List<ItemIconButtonView>();

        //アイテムのモデルリスト
        public List<ItemIconButtonModel> MyItemModelList = new List<ItemIconButtonModel>();

        //アイテムのモデルリスト
        public ItemMstCashModel MstCashlModelList = new ItemMstCashModel();
        /// <summary>
        /// Sort menu state that OnClickResetSort resets; SortFilter works from the model passed to
        /// it by OnClickSortOkButton, not from this field.
        /// </summary>
        [SerializeField]
        private ItemSortMenuModel itemSortMenuModel;

        /// <summary>
        /// 取得した画像
        /// </summary>
        public IDictionary<string, Texture2D> IconTexture = null;


        // 起動
        public override void Show(object[] parameters = null)
        {



            // Measures only the synchronous part of Show; anything the GenerateViewSync coroutine
            // does after its first yield is not in the logged time.
            float starTime = Time.realtimeSinceStartup;

            base.Show();

            //Popupの内容のオブジェクトを検索
            RalvizoSingletonMonoBehaviour<PopupManager>.Instance.SetObjInner(PupupInner);

            // Taken from this same GameObject on every Show, replacing whatever was assigned to
            // the public field.
            topItemView = GetComponent<ItemTopView>();

            //必要なマスターのキャッシュ
            MstCashlModelList = GetItemCash();

            //前回表示分のアイコンを破棄
            StopCoroutine("GenerateViewSync");
            // GenerateViewSync is stopped first because an earlier run still waiting on textures
            // would otherwise add its cells after this clear; stopping by name works only because
            // the coroutine is also started by name below. The null check skips cells that were
            // already destroyed.
            foreach (ItemIconButtonView cell in itemCellList)
            {
                if (cell != null)
                {
                    Destroy(cell.gameObject);
                }
            }
            itemCellList.Clear();

            //モデルリストの取得
            MyItemModelList = GetMyItemModelList(new List<ItemIconButtonModel>());

            // The model list built above reads MstCashlModelList, so the master cache has to be
            // loaded before it; records whose item master is missing are already dropped, so this
            // count and the header count exclude them.
            topItemView.SetActiveNoDataTile(MyItemModelList.Count);

            //必要数分のアイコンの生成
            if (MyItemModelList.Count >= 1)
            {
                // Started by name so the StopCoroutine call in a later Show can cancel it; with
                // zero items no texture load and no cells are started.
                StartCoroutine("GenerateViewSync", MyItemModelList);
            }

            //画面上部エリアの情報を更新
            topItemView.SetItemNum(MyItemModelList.Count, MyItemModelList.Count);

            starTime = Time.realtimeSinceStartup - starTime;

            ValbeTec.StaticUnityLoggerT<Debug>.Log("check time : " + starTime.ToString("0.00000"));

        }

        /// <summary>
        /// リソース非同期処理
        /// </summary>
        private IEnumerator GenerateViewSync(List<ItemIconButtonModel> itemIconModelList)
        {


            // Each icon path is collected once, so items sharing an image load one texture; for
            // example three items whose img values are A, A and B give two paths.
            List<string> imageFilePaths = new List<string>();

            // This order only affects the load request list; the order of the cells is set by the
            // second loop.
            foreach (var itemIconButtonModel in itemIconModelList.OrderByDescending(u => u.UserItemData.updatedTime))
            {
                if (!imageFilePaths.Contains(ViewElementEintity.Instance.strItemIconImagePath + itemIconButtonModel.ItemMst.img + ".png"))
                {
                    imageFilePaths.Add(ViewElementEintity.Instance.strItemIconImagePath + itemIconButtonModel.ItemMst.img + ".png");
                }
            }

            //TextureLoader は IDiposable インターフェイスを実装していますので using が利用可能です。
            using (TextureLoader loader = new TextureLoader(imageFilePaths))
            {
                // Waits for the whole batch; the dictionary is taken with DetachContents inside
                // the using block, before the loader is disposed, and replaces the textures from
                // any earlier Show.
                yield return StartCoroutine(loader);
                this.IconTexture = loader.DetachContents();
            }



            int iListNum = 0;
            // GridLayoutGroup.constraintCount is the fixed number of cells per row or column of
            // the grid, depending on its constraint setting.
            int iConstantCount = girdListGrid.constraintCount;

            // Cells are created in descending itemMstId, ties ordered oldest update first, which
            // differs from the order of the load loop above.
            foreach (var itemIconButtonModel in itemIconModelList.OrderByDescending(u => u.UserItemData.itemMstId).ThenBy(u => u.UserItemData.updatedTime))
            {

                // Integer division gives the row index that staggers each cell's scale tween: with
                // constraintCount 4, cells 0 to 3 get 0, cells 4 to 7 get 1, and so on.
                int iNum = iListNum / iConstantCount;

                if (IconTexture.ContainsKey(ViewElementEintity.Instance.strItemIconImagePath + itemIconButtonModel.ItemMst.img + ".png"))
                {
                    Texture2D texture = IconTexture[ViewElementEintity.Instance.strItemIconImagePath + itemIconButtonModel.ItemMst.img + ".png"];
                    CreateItemCell(Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), Vector2.zero), itemIconButtonModel, iNum);
                }
                else
                {
                    // A missing texture still produces a cell, with a null sprite.
                    CreateItemCell(null, itemIconButtonModel, iNum);
                }

                iListNum++;
            }
        }

        public void CreateItemCell(Sprite itemIconSprite, ItemIconButtonModel itemIconButtonModel, int iNum)
        {

            // Parented with the world position kept, then local position and scale are reset so
            // the prefab's own transform does not leave the cell offset or scaled under the new
            // parent.
            GameObject listItemObj = Instantiate(ItemListPrefab);
            Transform t = listItemObj.transform;
            t.SetParent(ListGeneratePoint.transform, true);
            t.localPosition = Vector3.zero;
            t.localScale = Vector3.one;

            ItemIconButtonView objItemIconButtonView = listItemObj.GetComponent<ItemIconButtonView>();

            // SetUI has to run before StartTween, because it sets the tween delay from the row
            // index and puts the cell at the tween's start scale.
            objItemIconButtonView.SetUI(itemIconButtonModel,  itemIconButtonModel.UserItemData.itemNum.ToString(), itemIconSprite, iNum);

            objItemIconButtonView.StartTween();

            // Kept so a later Show can destroy it and SortFilter can pass it to ItemSortUtility.
            itemCellList.Add(objItemIconButtonView);
        }


        public void OpenPopUpItemSort()
        {
            RalvizoSingletonMonoBehaviour<PopupManager>.Instance.MakePopup(PopUpTitleItemSort, PopUpContentItemSort, PopupManager.EnumTitle.On, null);
        }

        //情報ポップアップオブジェクトを起動
        public void OpenPopUpItemInfo(ItemIconButtonModel model)
        {

            // Category 6 items fill UnitInfoView with the model and the master cache and open that
            // popup through a coroutine; every other category fills ItemInfoView and opens at
            // once, titled with the item's name.
            if (model.ItemMst.categoryType == CATEGORY_TYPE_SEALSTONE)
            {

                PopUpContentUnitInfo.GetComponent<UnitInfoView>().SetUiStone(model, MstCashlModelList);
                StartCoroutine(OpenPopupItemInfoReincarnation());
            }
            else
            {

                PopUpContentItemInfo.GetComponent<ItemInfoView>().SetUI(model);
                RalvizoSingletonMonoBehaviour<PopupManager>.Instance.MakePopup(model.ItemMst.name, PopUpContentItemInfo, PopupManager.EnumTitle.On, null);
            }
        }

        /// <summary>
        /// Yields two frames, so MakePopup runs two frames after SetUiStone rather than in the same
        /// call.
        /// </summary>
        private IEnumerator OpenPopupItemInfoReincarnation()
        {

            yield return null;
            yield return null;

            RalvizoSingletonMonoBehaviour<PopupManager>.Instance.MakePopup(PopUpTitleUnitInfo, PopUpContentUnitInfo, PopupManager.EnumTitle.On, null);
        }

        public void OnClickGachaButton()
        {
            soundDecide();
            PageSwitcher.Instance.SwitchPage(CommonConst.GENERAL_PAGE_PATH + "GachaScene", "GachaTopPage", null, LoadingWindow.LoadEffectType.FullScreenLoading);
        }

        /// <summary>
        /// Strength and evolution both open UnitListPage and differ only in the UnitPageCategory
        /// passed as the page parameter; reincarnation opens UnitTopPage with no parameter.
        /// </summary>
        public void OnClickStrengthButton()
        {
            soundDecide();
            PageSwitcher.Instance.SwitchPage(CommonConst.GENERAL_PAGE_PATH + "UnitScene", "UnitListPage", new object[] { UnitPageCategory.MergePage }, LoadingWindow.LoadEffectType.FullScreenLoading);
        }


        public void OnClickEvolutionButton()
        {
            soundDecide();
            PageSwitcher.Instance.SwitchPage(CommonConst.GENERAL_PAGE_PATH + "UnitScene", "UnitListPage", new object[] { UnitPageCategory.EvolutionPage }, LoadingWindow.LoadEffectType.FullScreenLoading);
        }

        public void OnClickReincarnationButton()
        {

            soundDecide();
            PageSwitcher.Instance.SwitchPage(CommonConst.GENERAL_PAGE_PATH + "UnitScene", "UnitTopPage", null, LoadingWindow.LoadEffectType.FullScreenLoading);

        }

        /// <summary>
        /// Leaves through BattleEntryLogic instead of PageSwitcher.
        /// </summary>
        public void OnClickMissionButton()
        {
            soundDecide();
            BattleEntryLogic.TransitToBattleSoloTopPage();
        }

        public void OnClickExchangeButton()
        {
            soundDecide();
            PageSwitcher.Instance.SwitchPage(CommonConst.GENERAL_PAGE_PATH + "StoneChangeScene", "StoneChangePage", null, LoadingWindow.LoadEffectType.FullScreenLoading);
        }


        /// <summary>
        /// Applies the confirmed sort menu to the cells, then updates the sort button's title from
        /// the same model.
        /// </summary>
        public void OnClickSortOkButton(ItemSortMenuModel model)
        {

            SortFilter(model);

            ItemSortButtonView.OnChengeButtonTitle(model);
        }

        /// <summary>
        /// Returns a fresh master cache filled by getMstData; Show stores it in MstCashlModelList.
        /// </summary>
        private ItemMstCashModel GetItemCash()
        {
            ItemMstCashModel output = new ItemMstCashModel();
            output.getMstData();
            return output;
        }

        //リストモデルの生成
        public List<ItemIconButtonModel> GetMyItemModelList(List<ItemIconButtonModel> tempOriginalItemModelList)
        {
            // Appends to the list passed in and returns that same list; Show passes an empty one.
            UserItemDataAccess userItemDataAccess = new UserItemDataAccess();

            List<UserItemDataRecord> tempUserItemList = userItemDataAccess.GetUserItemDataList();

            // Records are visited newest update first, so the model list keeps that order; a
            // record whose itemMstId has no master row leaves ItemMst null and is skipped, so 10
            // records with one unknown id give 9 models.
            foreach (UserItemDataRecord userItemRecord in tempUserItemList.OrderByDescending(u => u.updatedTime))
            {
                ItemIconButtonModel itemIconButtonModel = new ItemIconButtonModel();
                itemIconButtonModel.Initialize(userItemRecord, MstCashlModelList);
                if (itemIconButtonModel.ItemMst == null)
                {
                    continue;
                }
                tempOriginalItemModelList.Add(itemIconButtonModel);
            }

            return tempOriginalItemModelList;
        }

        public void SortFilter(ItemSortMenuModel model)
        {

            //リストのクリア
            ItemSortUtility.clear(itemCellList);

            topItemView = GetComponent<ItemTopView>();

            // Filtering always starts from the full MyItemModelList, so successive sorts do not
            // narrow each other; the attribute and category filters run before the column sort.
            IEnumerable<ItemIconButtonModel> query = MyItemModelList;
            query = ItemSortUtility.filterAttributeType(query, model.AttributePassList);
            query = ItemSortUtility.filterCategoryType(query, model.CategoryPassList);
            query = ItemSortUtility.sortColumnType(query, model.SelectedColumnType, model.SelectedSortType);

            //引数の最適化
            IEnumerable<ItemIconButtonView> originalItemIconButtonView = itemCellList;
            // Only the userItemId of each passing model is handed on, in sorted order, for
            // matching against the existing cells.
            List<int> listPassKeys = new List<int>();
            foreach (ItemIconButtonModel model2 in query)
            {
                listPassKeys.Add(model2.UserItemData.userItemId);
            }

            // The no-data tile and the header both use the passing count, and the header also gets
            // the unfiltered total, so 20 items with 5 passing give SetItemNum(20, 5) below.
            topItemView.SetActiveNoDataTile(listPassKeys.Count());

            //該当ユニットボタンのみリスト格納、リスト表示の更新
            ItemSortUtility.execute(ItemSortUtility.updateListDataUsingModel(originalItemIconButtonView, listPassKeys));

            //画面上部エリアの情報を更新
            topItemView.SetItemNum(MyItemModelList.Count, listPassKeys.Count());

        }


        /// <summary>
        /// 戻るボタン押下
        /// </summary>
        public override void BackPage()
        {


            //表示中にアプリエラーのポップアップがあった場合は戻るできないように
            AppErrorPopupController[] list = FindObjectsOfType<AppErrorPopupController>();

            // While any AppErrorPopupController exists in the scene, back does nothing at all.
            if (list.Length > 0)
            {
                return;
            }

            //Popupが表示中の場合は閉じる

            int iStartNum = RalvizoSingletonMonoBehaviour<PopupManager>.Instance.objListViewingPopup.Count;
            // Walks the viewing popups from the end of the list toward the start, closes only the
            // first active one and returns, so each back press closes one popup; with no popups or
            // none active, the page returns to the menu.
            for (int iLoop = iStartNum; iLoop > 0; iLoop--)
            {

                if (RalvizoSingletonMonoBehaviour<PopupManager>.Instance.objListViewingPopup[iLoop - 1].GetComponent<PopupInner>().isActiveAndEnabled)
                {

                    //PopupのOutlineボタンからポップアップを閉めるプラグラムを参照、起動
                    RalvizoSingletonMonoBehaviour<PopupManager>.Instance.objListViewingPopup[iLoop - 1].GetComponent<PopupInner>().ClosePopup();
                    return;
                }
            }

            //決定音を鳴らす
            SingletonMonoBehaviour<SoundManager>.Instance.Play(Sound.Main.Se_Ui_Decide);
            //メニューページに戻る
            PageSwitcher.Instance.SwitchPage(CommonConst.GENERAL_PAGE_PATH + "MenuScene", "MenuTopPage", null, LoadingWindow.LoadEffectType.FullScreenLoading);

        }

        //ソート条件リセット
        public void OnClickResetSort()
        {
            // Only resets the stored model; the cells are not filtered again here.
            itemSortMenuModel.Reset();
        }


        /// <summary>
        /// Shared by the navigation handlers; BackPage plays the same sound directly.
        /// </summary>
        private void soundDecide()
        {
            SingletonMonoBehaviour<SoundManager>.Instance.Play(Sound.Main.Se_Ui_Decide);
        }
    }

}
