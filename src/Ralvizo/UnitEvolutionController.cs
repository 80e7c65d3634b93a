/*
 * Drives the unit evolution screen. On Show it finds the user unit to evolve, then reads the user
 * record, the unit's icon model and every evolution target built from master data. It then loads
 * all icon textures in a coroutine before it fills the status list. Show must run its steps in
 * order: the unit model needs userUnitDataId, and the evolution list needs the unit model's master
 * id. Executing an evolution calls the unit service one request at a time, guarded by isExec, and
 * on success hands the result to the evolution animation page. BackPage closes the topmost open
 * popup before it leaves the screen.
 */
#define ENABLE_VALBETEC

using System.Resources;
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Object = System.Object;
using Ralvizo;


namespace Ralvizo {
    /// <summary>
    /// コントローラー
    /// ユニット進化画面のコントローラー
    /// </summary>
    public class UnitEvolutionController : PageRoot, IUnitEvolutionExecEventHandler {
        [SerializeField] private GameObject PupupInner;
        [SerializeField] private GameObject PopUpEvolutionConfirmation;
        [SerializeField] private UnitEvolutionStatusList unitEvolutionStatusList;
        [SerializeField] private UnitEvolutionRes unitEvolutionRes;
        [SerializeField] private UserDataRecord myUserData = new UserDataRecord();
        [SerializeField] private UnitIconButtonModel myUnitModel = new UnitIconButtonModel();
        [SerializeField] private List<UnitEvolutionModel> evolutionModel = new List<UnitEvolutionModel>();
        [SerializeField] public PopupButton PopupErrorButton;            // エラー用ポップ画面
        [SerializeField] public UnitTopController unitTopController;
        /// <summary>
        /// No initializer or static constructor assigns this, so it holds zero. Targets whose
        /// evolution type equals it are skipped in setObjectView, and its value also picks which
        /// evolution button is disabled when there are no targets.
        /// </summary>
        static readonly int EVOLUTION_TYPE_EVO;

        /// <summary>
        /// Set while an evolution request is pending. It is cleared only when the service reports
        /// failure, because a successful result switches to another page.
        /// </summary>
        bool isExec;
        long userUnitDataId; // ユニットの進化を行うユーザユニットデータのId

        #region "画面表示処理に関する記述"

        /// <summary>
        /// 初期化。オーバーライドしたメソッド
        /// </summary>
        public override void Show(object[] parameters = null) {
            unitEvolutionStatusList.InitDisplay();
            // 処理内容
            this.initSetting(parameters);
            // 基底クラスのShow()メソッドコール
            base.Show(null);

            // ポップアップオブジェクトのセット
            RalvizoSingletonMonoBehaviour<PopupManager>.Instance.SetObjInner(this.PupupInner);

            // 情報取得
            this.myUserData = this.getUserData();
            // Needs userUnitDataId from initSetting, and getEvolutionData reads this model's
            // UnitMst, so these assignments must stay after initSetting and in this order.
            this.myUnitModel = this.getMyUnitModel();
            this.evolutionModel = this.getEvolutionData();
            // Textures load asynchronously, and the status list is filled only after loading ends,
            // in setObjectView.
            StartCoroutine(EvolutionResourceSync());

        }

        private void initSetting(object[] parameters) {
			// パラメータの設定
            if (parameters != null) {
                // Only the first parameter is read, as a UnitEvolutionRes. Its user unit id takes
                // the place of the one from UnitPageManager, and the unit it names is shown in the
                // detail popup.
                this.unitEvolutionRes = (UnitEvolutionRes)parameters.FirstOrDefault();
                this.userUnitDataId = unitEvolutionRes.userUnitDataRecord.userUnitDataId;
                this.ShowUnitDetail(this.unitEvolutionRes);
            } else {
                // ユニット詳細から指定されたユーザユニットデータのid
                this.userUnitDataId = RalvizoSingletonMonoBehaviour<UnitPageManager>.Instance.baseUnitId;
            }
        }
        #endregion

        #region "画像表示の準備処理"

        /// <summary>
        /// Builds the icon path list, waits for the texture loader to finish, and then passes the
        /// loaded textures to setObjectView.
        /// </summary>
        IEnumerator EvolutionResourceSync() {
            List<string> imageFilePaths = this.setImageFilePaths();

            IDictionary<string, Texture2D> unitIconTexture;

            using (Lorroren.ResourceManager.TextureLoader loader = new Lorroren.ResourceManager.TextureLoader(imageFilePaths)) {

                yield return StartCoroutine(loader);

                // Textures are taken out of the loader inside the using block, before the loader
                // is disposed.
                unitIconTexture = loader.DetachContents();
            }

            this.setObjectView(unitIconTexture);
        }

        /// <summary>
        /// オブジェクト表示設定
        /// </summary>
        private void setObjectView(IDictionary<string, Texture2D> unitIconTexture) {
            this.unitEvolutionStatusList.SetUIBaseUnit(this.myUnitModel, unitIconTexture);
            foreach(UnitEvolutionModel unitModel in evolutionModel) {
                //現在　ポータル進化
                if(unitModel.iEvolutionType == EVOLUTION_TYPE_EVO) {
                    continue;
                }

                this.unitEvolutionStatusList.Initialize(unitModel, this.myUnitModel, myUserData, unitIconTexture, unitModel.iEvolutionType);
            }

            // With no evolution targets, the status area is hidden and the button for
            // EVOLUTION_TYPE_EVO is turned off.
            if(evolutionModel.Count() == 0) {
                this.unitEvolutionStatusList.NonDisplayStatus();
                this.unitEvolutionStatusList.SetActiveEvolutionButton(EVOLUTION_TYPE_EVO, false);
            }
        }

        /// <summary>
        /// Paths go in this order: the base unit icon, then one icon per target unit, then one icon
        /// per material item.
        /// </summary>
        private List<string> setImageFilePaths() {
            List<string> entitys = new List<string>();

            entitys.Add(RalvizoSingletonMonoBehaviour<ViewElementEintity>.Instance.strUnitIconImagePath + this.myUnitModel.UnitMst.image + ".png");

            foreach(UnitEvolutionModel unitModel in evolutionModel) {
                entitys.Add(RalvizoSingletonMonoBehaviour<ViewElementEintity>.Instance.strUnitIconImagePath + unitModel.UnitStatus.unitMst.image + ".png");
            }

            // SelectMany flattens every target's materials into one sequence, so an item used by
            // two targets adds its path twice.
            foreach(UnitEvolutionModel.ItemMaterialData model in evolutionModel.SelectMany(x => x.ItemMaterialList)) {
                entitys.Add(RalvizoSingletonMonoBehaviour<ViewElementEintity>.Instance.strItemIconImagePath + model.itemMst.img + ".png");
            }
            return entitys;
        }

        #endregion

        #region "情報取得"

        /// <summary>
        /// 進化素材以外に表示するユーザユニットの情報
        /// </summary>
        private UnitIconButtonModel getMyUnitModel() {
            UnitIconButtonModel unitModel = new UnitIconButtonModel();
            // Loads the icon model for the chosen user unit, whose UnitMst supplies the master id
            // used to look up evolution targets.
            unitModel.InitializeUserUnitDataId(this.userUnitDataId);
            return unitModel;
        }

        private UserDataRecord getUserData() {
            UserDataAccess userDataAccess = new UserDataAccess();
            UserDataRecord record = userDataAccess.GetUserData();
            return record;
        }

        private List<UnitEvolutionModel> getEvolutionData() {

            UnitEvolutionMstAccess unitEvolutionMstAccess = new UnitEvolutionMstAccess();
            UnitEvolutionMaterialMstAccess unitEvolutionMaterialMstAccess = new UnitEvolutionMaterialMstAccess();
            UnitEvolutionGoldMstAccess unitEvolutionGoldMstAcess = new UnitEvolutionGoldMstAccess();

            // 指定したユニットマスタから進化するユニットのマスタデータが登録してあるリストを取得する
            List<UnitEvolutionMstRecord> evoLutionMstList = unitEvolutionMstAccess.GetDataByUnitMstId(myUnitModel.UnitMst.unitMstId);

            // Nullチェック
            if(evoLutionMstList == null) {
                ValbeTec.StaticUnityLoggerT<Debug>.Log("[登録ミス]UnitEvolutionMstがマスタが登録されていません");
                // Returns null rather than a partial list when master data is missing, and Show
                // stores that null in evolutionModel.
                return null;
            }

            // Gold cost table keyed by rarity, fetched once and shared by every target.
            Dictionary<int, UnitEvolutionGoldMstRecord> unitEvolutionGoldMstList = unitEvolutionGoldMstAcess.GetAllDataKeyRarity();

            // 進化先のリストを生成
            List<UnitEvolutionModel> evolutionList = new List<UnitEvolutionModel>();

            // 進化先の分だけループ
            foreach(UnitEvolutionMstRecord record in evoLutionMstList) {

                // 進化素材のレコードを取得する
                List<UnitEvolutionMaterialMstRecord> unitEvolutionMaterialList = unitEvolutionMaterialMstAccess.GetDataByListId(record.evolutionMaterialListId);

                // NULLチェック
                if(unitEvolutionMaterialList == null) {
                    ValbeTec.StaticUnityLoggerT<Debug>.Log("[登録ミス]UnitEvolutionMaterialMstがマスタ登録されていません");
                    return null;
                }

                // 進化素材を作成する
                UnitEvolutionItemMaterial itemMetiralList = new UnitEvolutionItemMaterial();

                // This local shadows the evolutionModel field until the loop iteration ends.
                UnitEvolutionModel evolutionModel = new UnitEvolutionModel();
                evolutionModel.UnitStatus = evolutionModel.InitUnitStatus(record.evolutionUnitId);
                evolutionModel.ItemMaterialList = itemMetiralList.GetItemMatetila<UnitEvolutionModel>(unitEvolutionMaterialList);
                evolutionModel.iEvolutionType = record.evolutionType;

                // The cost depends on the target unit's rarity, not the base unit's. The
                // dictionary indexer throws KeyNotFoundException when that rarity has no gold
                // record.
                UnitEvolutionGoldMstRecord unitEvolutionGoldMstRecord = unitEvolutionGoldMstList[evolutionModel.UnitStatus.unitMst.rarity];
                evolutionModel.iUseGold = unitEvolutionGoldMstRecord.gold;

                evolutionList.Add(evolutionModel);
            }

            return evolutionList;
        }

        #endregion

        #region "Popup関係"
        /// <summary>
        /// 確認ポップアップの表示
        /// </summary>
        public void OpenPopUpEvolutionConfirm() {
            RalvizoSingletonMonoBehaviour<PopupManager>.Instance.MakePopup(null, this.PopUpEvolutionConfirmation, PopupManager.EnumTitle.Off, null);
        }
        #endregion

        #region "進化実行APIに関する処理"

        public void ExecEvolution(int iEvolutionType) {
            // Ignores calls while a request is still pending, so repeated taps send only one
            // evolution.
            if(isExec) { return; }
            this.execEvolution(iEvolutionType);
        }

        private void execEvolution(int iEvolutionType) {

            this.isExec = true;

            // 進化実行APIの呼び出し
            UnitService.ExecUnitEvolution(
                userUnitDataId,
                iEvolutionType,
                delegate(UnitEvolutionRes result) {
                    if(result.isResult) {
                        // isExec stays true on this path, since the screen switches to the
                        // animation page.
                        this.switchAnimationPage(result);
                    } else {
                        PopupErrorButton.ErrorPopupOpen(result.message, "進化実行エラー", PopupError.EnumButtonPatern.OK);
                        isExec = false;
                    }
                }
            );
        }

        /// <summary>
        /// 進化結果アニメーション画面を表示する
        /// </summary>
        /// <param name="resData">Res data.</param>
        private void switchAnimationPage(UnitEvolutionRes resData) {
            // The result becomes the animation page's parameter array.
            object[] obj = new object[] { resData };

            // シーン遷移を使ってページ設定
            Lorroren.Common.SingletonGameObjectComponent<PageSwitcher>.Instance.SwitchPage(
                CommonConst.GENERAL_PAGE_PATH + "UnitEvolutionAnimeScene",
                 "UnitEvolutionAnimePage",
                obj,
                LoadingWindow.LoadEffectType.FullScreenLoading
            );
        }

        public void ShowUnitDetail(UnitEvolutionRes res) {
            UnitIconButtonModel unitIconButtonModel = new UnitIconButtonModel();
            unitIconButtonModel.Initialize(res.userUnitDataRecord.userUnitDataId);
            // Loads the detail resources for this user unit, then calls OnSuccess to build and
            // open the detail popup.
            Lorroren.Common.SingletonGameObjectComponent<UnitDetailGetResource>.Instance.StartLoadResource(unitIconButtonModel, UnitDetailDesplay.Current, UnitDetailLayoutType.Evolution, this.OnSuccess);
        }
        public void OnSuccess(UnitIconButtonModel res, UnitDetailDesplay desplay, UnitDetailLayoutType layoutType) {
            PopupUnitDetail.UnitDetailData data = UnitLogic.GetUnitDetailData(res, desplay, layoutType);
            RalvizoSingletonMonoBehaviour<PopupManager>.Instance.OpenUnitDetail(data);
        }
        #endregion

        /// <summary>
        /// 画面戻り
        /// </summary>
        public override void BackPage() {
            // Back handling has a priority order: an error popup blocks it, then an open unit
            // detail is closed, then the topmost active popup, and only then does the screen
            // leave.
            AppErrorPopupController[] popups = FindObjectsOfType<AppErrorPopupController>();

            // エラーポップアップが存在したら処理しない
            if(popups.Length > 0) {
                return;
            }

            // ユニット詳細が開いていたら閉じる
            PopupUnitDetail unitDetail = (PopupUnitDetail)FindObjectOfType(typeof(PopupUnitDetail));
            if(unitDetail != null && unitDetail.isOpen) {
                unitDetail.CloseTweenScale();
                unitDetail.SetActiveUnitBackEffCover(false);
            } else {
                // 他のポップアップ
                for(int i = RalvizoSingletonMonoBehaviour<PopupManager>.Instance.objListViewingPopup.Count; i > 0; i--) {
                    if(RalvizoSingletonMonoBehaviour<PopupManager>.Instance.objListViewingPopup[i - 1].GetComponent<PopupInner>().isActiveAndEnabled) {
                        RalvizoSingletonMonoBehaviour<PopupManager>.Instance.objListViewingPopup[i - 1].GetComponent<PopupInner>().ClosePopup();
                        return;
                    }
                }
                // Reached only when no listed popup is active, and returns from the evolution
                // screen.
                unitTopController.PageChangeBackEvolution();
            }
        }
    }
}
