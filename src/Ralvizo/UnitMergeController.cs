/*
 * Drives the unit enhancement page. It runs in one of two modes, chosen by the shared
 * UnitPageManager: material units, or a single material item when materialItemId is not -1. Show
 * builds icon models for the base unit and the materials, initializes UnitMergeLogic for the
 * active mode and stores the resulting merge data. It then loads icon textures in coroutines and
 * hands them to the list views. Button handlers route merge requests to whichever list is active,
 * and the isMerging flags on both lists block the back action until FinishUnitMergeEffect clears
 * them.
 */
using Lorroren.Common;
using Lorroren.ResourceManager;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Ralvizo
{
    public class UnitMergeController : PageRoot
    {
        public GameObject objUnitBaseStatus;   // ユニットステータス表示対象
        public GameObject objUnitMaterialList; // 強化素材ユニット一覧
        public GameObject objItemMaterialList; // 強化素材アイテム一覧
        public GameObject objButtonMergeUnit;  // 「強化する」ボタン
        public GameObject objButtonMergeItem;  // 「強化する」ボタン
        public GameObject objMaterialList;     // 強化素材アイテム一覧GameObject
        public new Animation animEffect;       // エフェクトのアニメーション
        public GameObject PupupInner;          // ポップアップ内枠CanvasのGameObject
        public GameObject PopUpMergeConfirmation; // 合成確認ポップアップ
        public GameObject PopUpMergeCaution;   // 合成注意ポップアップ
        public PopupButton PopupButton;                   // ポップアップ表示
        /// <summary>
        /// Textures detached from the item loader in GenerateItemViewSync and passed on to the item
        /// view.
        /// </summary>
        public IDictionary<string, Texture2D> iconTexture = null;

        public UnitMergeBaseUnitStatus unitMergeBaseUnitStatus = null;
        public UnitMergeMaterialUnitList unitMergeMaterialUnitList = null;
        public UnitMergeMaterialItem unitMergeMaterialItem = null;
        public UnitMergeDirection unitMergeDirection = null;
        /// <summary>
        /// Replaced, not edited, each time GetUnitMergeData runs, so UpdateMergeUnitPage and
        /// GenerateItemViewSync read whichever value was stored last.
        /// </summary>
        UnitMergeData unitMergeData = new UnitMergeData();
        /// <summary>
        /// Show fills this with the base unit first, then each material unit in the page manager's
        /// order.
        /// </summary>
        public List<UnitIconButtonModel> myUnitModelList = new List<UnitIconButtonModel>();
        /// <summary>
        /// Null in unit mode, because GetMyItemModel returns null when materialItemId is -1.
        /// </summary>
        public ItemIconButtonModel myItemModel = new ItemIconButtonModel();  // 選択中の強化素材アイテム

        /// <summary>
        /// InitializeItem or InitializeUnit must run before ItemMergeData or UnitMergeData is
        /// requested; Show calls them in that order.
        /// </summary>
        UnitMergeLogic unitMergeLogic = new UnitMergeLogic();

        public override void Show(object[] parameters = null)
        {
            base.Show();
            RalvizoSingletonMonoBehaviour<PopupManager>.Instance.SetObjInner(PupupInner);

            // Cleared first because the Get methods below append to the list; without this,
            // reopening the page would keep the previous icons.
            myUnitModelList.Clear();
            // Removes effect objects left from an earlier merge before the page is rebuilt.
            unitMergeDirection.DeleteEffectData();
            myUnitModelList = GetMyUnitModel(myUnitModelList);                      // ベースユニットユニット取得
            myUnitModelList = GetMaterialUnitModel(myUnitModelList);                // 素材ユニットユニット取得
            myItemModel = GetMyItemModel(myItemModel);   // 素材アイテムユニット取得
            // -1 means no material item is chosen, so any other id selects item mode.
            if (RalvizoSingletonMonoBehaviour<UnitPageManager>.Instance.materialItemId != -1)     // 素材アイテム選択画面
            {
                showItemArea();
                unitMergeLogic.InitializeItem(RalvizoSingletonMonoBehaviour<UnitPageManager>.Instance.baseUnitId, RalvizoSingletonMonoBehaviour<UnitPageManager>.Instance.materialItemId, RalvizoSingletonMonoBehaviour<UnitPageManager>.Instance.MaterialItemNum);
            }
            else                                                                    // 素材ユニット選択画面
            {
                showUnitArea();
                long[] materialIds = RalvizoSingletonMonoBehaviour<UnitPageManager>.Instance.materialUnit.ToArray();
                unitMergeLogic.InitializeUnit(RalvizoSingletonMonoBehaviour<UnitPageManager>.Instance.baseUnitId, materialIds);
            }
            // Must follow the InitializeItem or InitializeUnit call above, since it reads merge
            // data built from that setup.
            GetUnitMergeData();
            unitMergeBaseUnitStatus.UpdateUnitStatusData(unitMergeData);

            unitMergeMaterialUnitList.Reset();
            // The coroutine is started by its method name string, so renaming GenerateUnitViewSync
            // breaks this call at run time rather than at compile time.
            StartCoroutine("GenerateUnitViewSync", myUnitModelList);

            // In unit mode the item view is still initialized, with no textures and a max count of
            // 0.
            if(myItemModel != null) { 
                unitMergeMaterialItem.Reset();
                StartCoroutine("GenerateItemViewSync", myItemModel);
            } else {
                unitMergeMaterialItem.Init(null, 0);
            }
        }

        /// <summary>
        /// アイテムアイコン等生成処理
        /// </summary>
        /// <returns>The container view sinc.</returns>
        /// <param name="unitIconModelList">Unit icon model list.</param>
        IEnumerator GenerateUnitViewSync(List<UnitIconButtonModel> unitIconModelList)
        {
            var imageFilePaths = new List<string>();
            IDictionary<string, Texture2D> unitIconTexture = new Dictionary<string, Texture2D>();
            using (TextureLoader loader = new TextureLoader(imageFilePaths)){
                foreach (UnitIconButtonModel unitIconModel in unitIconModelList) {
                    unitIconModel.LoadImagePathTo(imageFilePaths); // 製品のイメージファイルのロードに必要な情報を集める
                }
                // Two models that share an image path produce only one load.
                imageFilePaths = imageFilePaths.Distinct().ToList();
                // 製品のイメージファイルがすでに読み込まれていない場合のみロードする
                string[] loadedImageFilePaths = imageFilePaths.Where(p => !TextureContainer.Instance.Contains(p)).ToArray();
                if( loadedImageFilePaths.Length > 0 ) {
                    UnityEngine.Debug.Log("UnitContainerController_043");
                    // The loader copied the list while it was still empty, so the paths to load
                    // are added to it here.
                    foreach (string path in loadedImageFilePaths) {
                        loader.Add(path);
                    }
                    yield return StartCoroutine(loader);
                    // The textures are detached inside the using block, before the loader is
                    // disposed.
                    unitIconTexture = loader.DetachContents();
                }
            }
            // When every path is already in TextureContainer, no load runs and this receives the
            // empty dictionary created above.
            unitMergeMaterialUnitList.Init(unitIconTexture);
        }

        /// <summary>
        /// アイテムアイコン等生成処理
        /// </summary>
        private IEnumerator GenerateItemViewSync(ItemIconButtonModel itemIconModel)
        {
            List<string> imageFilePaths = new List<string>();
            // The path is built from the item icon folder, the item master's img name and ".png";
            // for example, img "abc" gives the folder plus "abc.png".
            imageFilePaths.Add(RalvizoSingletonMonoBehaviour<ViewElementEintity>.Instance.strItemIconImagePath + itemIconModel.ItemMst.img + ".png");
            using (TextureLoader loader = new TextureLoader(imageFilePaths))
            {
                yield return StartCoroutine(loader);

                iconTexture = loader.DetachContents();
            }

            // useItemMaxCount comes from the merge data stored by GetUnitMergeData in Show, which
            // runs before this coroutine starts.
            unitMergeMaterialItem.Init(iconTexture, unitMergeData.useItemMaxCount);

        }

        /// <summary>
        /// 選択した強化素材アイテムリストを取得
        /// </summary>
        /// <returns>選択したアイテムモデルのリスト</returns>
        public ItemIconButtonModel GetMyItemModel(ItemIconButtonModel myItemModel)
        {
            // Unit mode has no material item, so no model is built and Show falls through to
            // Init(null, 0).
            if (RalvizoSingletonMonoBehaviour<UnitPageManager>.Instance.materialItemId == -1)
            {
                return null;
            }

            ItemMstCashModel itemCashModel = new ItemMstCashModel();
            itemCashModel.getMstData();
            UserItemDataAccess dataAccess = new UserItemDataAccess();
            // The record is looked up by user item id, using the same materialItemId that the page
            // manager holds.
            UserItemDataRecord dataRecord = dataAccess.GetDataByUserItemId(RalvizoSingletonMonoBehaviour<UnitPageManager>.Instance.materialItemId);
            var model = new ItemIconButtonModel();
            model.Initialize(dataRecord, itemCashModel);
            // The incoming argument is only overwritten, so the result depends solely on page
            // manager state.
            myItemModel = model;
            return myItemModel;
        }
 
        /// <summary>
        /// ベースユニットを取得
        /// </summary>
        /// <returns>ベースユニットリスト</returns>
       public List<UnitIconButtonModel> GetMyUnitModel(List<UnitIconButtonModel> myUnitModelList)
        {
            // Appends rather than replaces, so the caller must clear the list first if it should
            // hold only this run's models.
            var model = new UnitIconButtonModel();
            model.Initialize(RalvizoSingletonMonoBehaviour<UnitPageManager>.Instance.baseUnitId);
            myUnitModelList.Add(model);
            return myUnitModelList;
        }

        /// <summary>
        /// 選択した強化素材ユニットリストを取得
        /// </summary>
        /// <returns>選択した強化素材ユニットリスト</returns>
        public List<UnitIconButtonModel> GetMaterialUnitModel(List<UnitIconButtonModel> unitModelList)
        {
            // Reads the page manager's count on each pass; with no material units, the list comes
            // back unchanged.
            for (int i = 0; i < RalvizoSingletonMonoBehaviour<UnitPageManager>.Instance.materialUnit.Count; i++)
            {
                var model = new UnitIconButtonModel();
                model.Initialize(RalvizoSingletonMonoBehaviour<UnitPageManager>.Instance.materialUnit[i]);
                unitModelList.Add(model);
            }
            return unitModelList;
        }

        /// <summary>
        /// 強化素材に選択したユニットやアイテムから強化に必要な情報をユニットマージデータに格納する
        /// </summary>
        void GetUnitMergeData()
        {
            // Item mode passes the chosen item count, while unit mode relies on the ids given to
            // InitializeUnit.
            if (RalvizoSingletonMonoBehaviour<UnitPageManager>.Instance.materialItemId != -1)
            {
                unitMergeData = unitMergeLogic.ItemMergeData(RalvizoSingletonMonoBehaviour<UnitPageManager>.Instance.MaterialItemNum);
            }
            else
            {
                unitMergeData = unitMergeLogic.UnitMergeData();
            }
        }

        /// <summary>
        /// ユニットステータスの表示を更新する
        /// </summary>
        public void UpdateUnitStatus()
        {
            // Recomputes from the logic's current state before the status view is refreshed.
            GetUnitMergeData();
            unitMergeBaseUnitStatus.UpdateUnitStatusData(unitMergeData);
        }

        /// <summary>
        /// ユニット強化画面を更新する
        /// </summary>
        public void UpdateMergeUnitPage()
        {
            // Returns the page to unit mode after a merge. It clears the item and exp texts,
            // re-enables touch on the unit list, and refreshes the base unit from the stored merge
            // data.
            showUnitArea();
            unitMergeMaterialItem.clearMaterialItemText();

            unitMergeMaterialUnitList.ResetAddUnitExpText();
            unitMergeMaterialUnitList.ResetAddSkillExpText();
            unitMergeMaterialUnitList.SetTouchArea(true);

            objUnitBaseStatus.GetComponent<UnitMergeBaseUnitStatus>().UpdateUnitParameter(unitMergeData);

            // Runs last, after the parameter refresh above has read unitMergeData.
            RalvizoSingletonMonoBehaviour<UnitPageManager>.Instance.ClearMaterialUnit();
        }

        // 「強化する」ボタン押下処理
        public void OnClickMergeButton()
        {
            objUnitMaterialList.GetComponent<UnitMergeMaterialUnitList>().OnClickStrength();
        }
        public void OnClickItemMergeButton() {
            objMaterialList.GetComponent<UnitMergeMaterialItem>().OnClickMerge();
        }

        // 合成確認ポップアップ表示処理
        public void OpenPopUpMergeConfirm()
        {
            RalvizoSingletonMonoBehaviour<PopupManager>.Instance.MakePopup(string.Empty, PopUpMergeConfirmation, PopupManager.EnumTitle.On, null);
        }

        // 合成開始処理
        public void OnClickStartMerge()
        {
            // Material units take precedence. An item merge starts only when no material unit is
            // selected and an item id is set; with neither, nothing happens.
            if (RalvizoSingletonMonoBehaviour<UnitPageManager>.Instance.materialUnit.Count > 0)
            {
                unitMergeMaterialUnitList.StartMerge();
            }
            else if (RalvizoSingletonMonoBehaviour<UnitPageManager>.Instance.materialItemId != -1)
            {
                objMaterialList.GetComponent<UnitMergeMaterialItem>().StartMerge();
            }
        }

        /// <summary>
        /// エラーメッセージの表示
        /// </summary>
        /// <param name="strComment">文章内容</param>
        /// <param name="strTitle">ポップアップ表題</param>
        /// <param name="enumPatern">ボタンパターン</param>
        /// <param name="onOk">OK押下時イベント</param>
        /// <param name="onNo">NO押下時イベント</param>
        public void ShowErrorPopup(string strComment, string strTitle, PopupError.EnumButtonPatern enumPatern, PopupError.OnClickOK onOk, PopupError.OnClickNO onNo)
        {
            PopupButton.ErrorPopupOpen(strComment,strTitle,enumPatern,onOk,onNo);
        }

        // 合成演出開始
        public void StartAnimation()
        {
            animEffect.Play();
        }

        /// <summary>
        /// エフェクト再生終了処理
        /// </summary>
        public void FinishUnitMergeEffect()
        {
            // Clearing the isMerging flags here is what lets BackPage work again after a merge.
            UpdateMergeUnitPage();
            unitMergeDirection.DeleteEffectData();
            unitMergeMaterialUnitList.isMerging = false;
            unitMergeMaterialItem.isMerging = false;
        }

        /// <summary>
        /// ユニット強化画面の画面タッチ処理
        /// </summary>
        public void OnClickMergeTouchArea()
        {
            // While the merge animation is still showing, a tap advances the status display
            // instead of leaving the page.
            if (unitMergeBaseUnitStatus.CheckMergeAnime())
            {
                unitMergeBaseUnitStatus.UpdatedStatus();
            }
            else
            {
                SoundManager.Instance.Play(Sound.Main.Se_Ui_Select);
                PageSwitcher.Instance.SwitchPage("UnitMaterialListPage");
                RalvizoSingletonMonoBehaviour<TutorialLeadView>.Instance.PlayTutorialLead();
            }
        }

        /// <summary>
        /// 素材ユニットリストからベースユニットリストに戻る処理
        /// </summary>
        public void OnClickBackBaseUnitPage()
        {
            // Ignored while the unit detail is shown, so the page stays put.
            if (unitMergeBaseUnitStatus.IsUnitDetail())
            {
                return;
            }
            // The material selection is dropped before returning to the unit list.
            RalvizoSingletonMonoBehaviour<UnitPageManager>.Instance.ClearMaterialUnit();
            SoundManager.Instance.Play(Sound.Main.Se_Ui_Select);
            PageSwitcher.Instance.SwitchPage("UnitListPage");
        }

        /// <summary>
        /// 戻るボタン押下処理
        /// </summary>
        public override void BackPage()
        {
            // Back is ignored during a merge and while any app error popup exists.
            if (unitMergeMaterialUnitList.isMerging || unitMergeMaterialItem.isMerging)
            {
                return;
            }
            if (FindObjectsOfType<AppErrorPopupController>().Length > 0)
            {
                return;
            }
            PopupUnitDetail popupDetail = (PopupUnitDetail)FindObjectOfType(typeof(PopupUnitDetail));
            // An open unit detail popup is closed first and consumes the back press.
            if (popupDetail != null && popupDetail.isOpen)   //スキルなどの説明文が出ている時
            {
                popupDetail.CloseTweenScale();
                popupDetail.SetActiveUnitBackEffCover(false);
                return;
            }
            // ポップアップが表示されている場合は、ポップアップを閉じる処理とする
            for (int i = RalvizoSingletonMonoBehaviour<PopupManager>.Instance.objListViewingPopup.Count; 0 < i; i--)
            {
                // アクティブなポップアップがあるかどうか
                if (RalvizoSingletonMonoBehaviour<PopupManager>.Instance.objListViewingPopup[i - 1].GetComponent<PopupInner>().isActiveAndEnabled)
                {
                    // Scans from the last entry toward the first and closes only the latest active
                    // popup. For example, with three popups where the third is inactive, the
                    // second one is closed.
                    RalvizoSingletonMonoBehaviour<PopupManager>.Instance.objListViewingPopup[i - 1].GetComponent<PopupInner>().ClosePopup();
                    return;
                }
            }
            // Reached only when no earlier check consumed the back press.
            OnClickBackBaseUnitPage();
        }

        /// <summary>
        /// アイテムのエリアを表示する
        /// </summary>
        private void showItemArea()
        {
            // showItemArea and showUnitArea set the same four objects to opposite states, so
            // exactly one list and one merge button are visible.
            objUnitMaterialList.SetActive(false);
            objItemMaterialList.SetActive(true);
            objButtonMergeUnit.SetActive(false);
            objButtonMergeItem.SetActive(true);
        }

        /// <summary>
        /// ユニットのエリアを表示する
        /// </summary>
        private void showUnitArea()
        {
            objUnitMaterialList.SetActive(true);
            objItemMaterialList.SetActive(false);
            objButtonMergeUnit.SetActive(true);
            objButtonMergeItem.SetActive(false);
        }

        public override void Hide()
        {
            base.Hide();
            // Stops the gauge effect sound so it does not keep playing after the page is left.
            SoundManager.Instance.Stop(Sound.Main.Se_Eff_Merge_Gauge);
        }
    }
}
