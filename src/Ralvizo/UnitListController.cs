/*
 * Shows the player's owned units as a scrolling grid of icons, with sort and filter settings and a
 * toggle that keeps only selected units. Show clears the state and loads the master cache, the
 * user record, the owned units and the deck membership ids. It then copies the units into
 * cacheList, sets up the scroll loop and applies the saved sort. Every later sort or toggle goes
 * through remakeUnitIconList, which rebuilds myUnitModelList from cacheList, filters and sorts it,
 * and rebinds the visible cells through CreateUnitCell. CreateUnitCell picks each icon's tap
 * behaviour from UnitPageManager's page category, while isShow and isUnitDetail block events
 * during setup and while the detail popup is open.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using Lorroren.Common;
using Lorroren;
using Lorroren.ResourceManager;

namespace Ralvizo
{
    /// <summary>
    /// ユニット一覧ページ
    /// </summary>
    public class UnitListController : PageRoot, IEventSystemHandler, IUnitSortPopUpEventHandler
    {
        /// <summary>
        /// Handed to PopupManager in Show as the inner popup container for this page.
        /// </summary>
        public GameObject PupupInner;
        public GameObject UnitListPrefab;
        public GameObject ListGeneratePoint;
        /// <summary>アタッチしているオブジェクトからユニット一覧計算コンポーネント</summary>
        public UnitListView unitListView;
        /// <summary>ユニット一覧のユニットアイコン格納リスト</summary>
        public List<UnitIconButtonModel> myUnitModelList = new List<UnitIconButtonModel>();
        /// <summary>タイトル数表示</summary>
        [SerializeField]
        private GameObject objNum;
        /// <summary>タイトルユニット上限数</summary>
        [SerializeField]
        private GameObject objMaxNum;
        /// <summary>左上の選択中表示ボタン</summary>
        [SerializeField]
        private GameObject toggleSelection;
        /// <summary>ヘルプ表示ボタン</summary>
        [SerializeField]
        private GameObject objHelpBtn;
        /// <summary>ユニット一覧のスクロールビュー</summary>
        [SerializeField]
        private ListScrollViewLoop scrolLoop;
        /// <summary>ユニットのソートメニューのポップアップ</summary>
        [SerializeField]
        private GameObject popupUnitSort;
        /// <summary>ユニットのソートメニューのモデル</summary>
        [SerializeField]
        private UnitSortMenuModel unitSortMenuModel;
        /// <summary>ユニットソートボタンの制御</summary>
        [SerializeField]
        private UnitSortButtonView unitSortButtonView;
        /// <summary>サブタイトル表示</summary>
        [SerializeField]
        private UnitSubTitle unitSubTitle;
        /// <summary>選択中のソートメニューの"属性"リスト</summary>
        private List<int> elementPassList;
        /// <summary>選択中のソートメニューの"ステージ"リスト</summary>
        private List<int> abilityPassList;
        /// <summary>選択中のソートメニューの"状態"リスト</summary>
        private List<int> trapPassList;
        /// <summary>選択中のソートメニューの"スキル"リスト</summary>
        private List<int> skillPassList;
        /// <summary>選択中のソートー</summary>
        private SortColumnTypeForUnit selectedColumnType;
        /// <summary>選択中のソートメニューのタイプ</summary>
        private SortType selectedSortType;
        /// <summary>ユニット一覧の表示フラグ</summary>
        private bool isShow;
        /// <summary>ユニットの詳細ポップアップ表示フラグ</summary>
        private bool isUnitDetail;
        /// <summary>タップされたユニットのデータ</summary>
        private UnitIconButtonView showDetailUnit;
        /// <summary>ユニットのテスクチャデータ一覧</summary>
        public IDictionary<String, Texture2D> iconTexture = new Dictionary<String, Texture2D>();
        /// <summary>ユニットのマスターデータキャッシュ</summary>
        public UnitMstCashModel mstCashModelList = new UnitMstCashModel();
        /// <summary>ユーザ情報</summary>
        private UserDataRecord userDataRecord;
        public UserDataAccess userDataAccess = new UserDataAccess();
        /// <summary>画面スクロールに必要なロジック</summary>
        private ScrollLoopLogic<UnitIconButtonModel> scrollLoopLogic = new ScrollLoopLogic<UnitIconButtonModel>();
        /// <summary>並び替え前のユニットリストのキャッシュ</summary>
        private List<UnitIconButtonModel> cacheList = new List<UnitIconButtonModel>();
        /// <summary>メインデッキ数表示用リスト</summary>
        private List<long> unitDeckMainDataList;
        /// <summary>サブデッキ数表示用リスト</summary>
        private List<long> unitDeckSubDataList;
        /// <summary>
        /// メインデッキ数アクセス用スタブ
        /// </summary>
        public UnitDeckMainDataAccess unitDeckMainDataAccess = new UnitDeckMainDataAccess();
        /// <summary>
        /// サブデッキ数アクセス用スタブ
        /// </summary>
        public UnitDeckSubDataAccess unitDeckSubDataAccess = new UnitDeckSubDataAccess();

        /// <summary>ユニット一覧のページが表示された時、通る</summary>
        public override void Show(object[] parameters = null)
        {
            // The base page always receives null, because this page reads the parameters itself in
            // checkParameters.
            base.Show(null);

            // Must run before checkHelpButton and before any cell is bound, since both read the
            // unitPageCategory that this call may set.
            checkParameters(parameters);

            // Clears the unit list and the sort and filter state, so each Show starts from the
            // full list before the saved sort is applied.
            ResetData();

            // Runs only after checkParameters, so the help button matches the category passed in,
            // or the previous category when parameters is null.
            checkHelpButton();

            PopupManager.Instance.SetObjInner(PupupInner);

            // Replaces whatever was assigned to the public field with the UnitListView on this
            // same GameObject.
            unitListView = GetComponent<UnitListView>();

            //ソート用の情報を初期化
            unitSortMenuModel.Reset();
            //選択中のタブをリセット
            unitSortMenuModel.ResetTabButton();

            //ソート用ボダんを初期化
            unitSortButtonView.Reset();
            //ユニットマスターデータにアクセスし情報を取得
            mstCashModelList = GetUnitCash();
            //ユーザーデータにアクセスし情報を取得
            userDataRecord = userDataAccess.GetUserData();


            // ResetData has already cleared myUnitModelList, so the owned units are appended to an
            // empty list and the same list comes back.
            myUnitModelList = GetMyUnitModelList(myUnitModelList);

            //メインデッキ数データを取得
            unitDeckMainDataList = unitDeckMainDataAccess.GetUnitDeckMainDataByUserId()
                .Select(s => s.userUnitDataId)
                .ToList();
            //サブデッキ数データを取得
            unitDeckSubDataList = unitDeckSubDataAccess.GetUnitDeckSubDataByUserId()
                .Select(s => s.userUnitDataId)
                .ToList();

            #region 覚醒系データの加算
            // 覚醒情報をUnitModelListに格納する。
            UnitLogic.SetAbilityDataUnitModel(myUnitModelList);
            #endregion

            // ヘルプ表示で使用するキャッシュリストのリセットと、再生成
            cacheList.Clear();
            // cacheList holds the full list in its loaded order, and remakeUnitIconList rebuilds
            // from it, so earlier filters never lose units for good.
            UnitLogic.createCacheList<UnitIconButtonModel>(cacheList, myUnitModelList);

            //No UnitアイコンのON/OFF
            unitListView.SetActiveNoDataTile(myUnitModelList.Count);//数に応じて、
            // These are the counts before any filter; remakeUnitIconList later writes the filtered
            // count.
            unitListView.SetUnitNum(myUnitModelList.Count, userDataRecord.maxUnit);//ユニットの数を代入

            // The scroll callbacks rebind recycled cells to new models as the view scrolls.
            scrollLoopLogic.Initialize(this.UnitListPrefab, scrolLoop, myUnitModelList);
            scrollLoopLogic.OnScrollUp = this.OnScrollUp;
            scrollLoopLogic.OnScrollDown = this.OnScrollDown;

            //ユニットList表示の後にサブタイトルを更新
            unitSubTitle.UpdateSubTitle();

            // With no units, no saved sort is loaded and no cells are generated, so only the
            // no-data title set above is shown.
            if (myUnitModelList.Count >= 1)
            {
                // ユニットの並び順ポップアップ初期化
                unitSortMenuModel.LoadSortData();
                // The loaded sort data labels the button and sorts and filters the list.
                unitSortMenuModel = unitSortMenuModel.GetFlushData();
                unitSortButtonView.OnChengeButtonTitle(unitSortMenuModel);
                // SortFilter ends in remakeUnitIconList, which sorts, filters, reinitializes the
                // scroll loop and binds the visible cells.
                this.SortFilter(unitSortMenuModel);

                // Started by name, so the coroutine can also be stopped by that string. A copy of
                // the list is passed as the single argument, so a sort during loading can't change it.
                StartCoroutine("GenerateViewSync", new List<UnitIconButtonModel>(myUnitModelList));
            }
            // Only from here on does ShowSelectionUnit react to the toggle.
            isShow = true;
        }

        /// <summary>
        /// Waits for one thumbnail texture to load through TextureLoader, then binds one model per
        /// frame, passing the running index as the row number.
        /// </summary>
        IEnumerator GenerateViewSync(List<UnitIconButtonModel> unitIconModelList)
        {
            var tmp = R.UI.Texture.Icons.Character.Thumb.Normal.by("hoge");
            using (TextureLoader loader = new TextureLoader(new List<string> { tmp })) {
                loader.OnComplete = (o) => { };
                yield return this.StartCoroutine(loader);
            }
            var count = 0;
            // Yielding once per model spreads the work over frames, so 30 units take 30 frames
            // after the texture load.
            foreach (var cell in unitIconModelList) {
                var unitIconObj = UnitListPrefab;
                unitIconObj.SetActive(true);
                CreateUnitCell(cell, unitIconObj, count, true);

                count++;
                yield return null;
            }
        }

        /// <summary>ユニットアイコンのスプライトを設定</summary>
        private void setUnitIconSprite(){
            for (int i = 0; i < myUnitModelList.Count; i++) {
                // The lookup key is the icon image path, the master image name and ".png"; a model
                // with no matching texture keeps its current sprite.
                if (iconTexture.ContainsKey(RalvizoSingletonMonoBehaviour<ViewElementEintity>.Instance.strUnitIconImagePath + myUnitModelList[i].UnitMst.image + ".png")) {
                    UnityEngine.Texture2D buf = iconTexture[RalvizoSingletonMonoBehaviour<ViewElementEintity>.Instance.strUnitIconImagePath + myUnitModelList[i].UnitMst.image + ".png"];
                    // The sprite covers the whole texture, with its pivot at Vector2.zero, the
                    // bottom-left corner.
                    myUnitModelList[i].unitIconSprite = UnityEngine.Sprite.Create(buf, new UnityEngine.Rect(0, 0, buf.width, buf.height), Vector2.zero);
                }
            }
        }

        /// <summary>ユニット一覧のアイコンを生成する</summary>
        private void makeUnitIconList() {
            int FirstInt = 0;
            // The grid's constraintCount gives the number of icons per row and is used below to
            // turn an index into a row.
            int columnNum = this.ListGeneratePoint.GetComponent<UnityEngine.UI.GridLayoutGroup>().constraintCount;

            // コンテナにキャッシュされたスクロールの生存オブジェクト群を取得
            var objList = scrolLoop.GetObjList();

            // The loop stops at the shorter of the pooled objects and the models, so with 20
            // pooled cells and 5 units only the first 5 cells are bound.
            for (int i = 0, i_max = objList.Count, iconMax = this.myUnitModelList.Count; (i < i_max) && (i < iconMax); ++i)
            {
                // ユニットアイコンオブジェクト取得
                GameObject unitIconObj = objList[i];

                // 初回表示 あるいはサイズ・フィルタ適用時に実行される
                unitIconObj.SetActive(true);

                // アイコン列の計算(スクロール入れこみ)
                int iNum = FirstInt / columnNum;
                // UnitIconModelの格納されている順に、アイコンを生成
                CreateUnitCell(this.myUnitModelList[i], unitIconObj, iNum, true);
                FirstInt++;
            }
        }

        /// <summary>上スクロール時にセルを更新する</summary>
        public void OnScrollUp(GameObject obj, UnitIconButtonModel model)
        {
            // Recycled cells get row 0 and reset false, so the entry animation is not restarted
            // while scrolling.
            CreateUnitCell(model, obj, 0, false);
        }

        /// <summary>下スクロール時にセルを更新する</summary>
        public void OnScrollDown(GameObject obj, UnitIconButtonModel model)
        {
            CreateUnitCell(model, obj, 0, false);
        }

        /// <summary>
        /// ユニットリストの生成時に実行する処理
        /// </summary>
        /// <param name="unitIconButtonModel"> 生成対象のユニットのデータモデル </param>
        /// <param name="unitIconObj"> 生成対象のオブジェクト </param>
        /// <param name="iNum"> アイコンの行番号 </param>
        /// <param name="reset"> アニメーションをリセットするか </param>
        public void CreateUnitCell(UnitIconButtonModel unitIconButtonModel, UnityEngine.GameObject unitIconObj, int iNum, bool reset) {
            UnitIconButtonView unitIconButtonView = unitIconObj.GetComponent<UnitIconButtonView>();

            // ユニット情報をユニットアイコンにセット
            unitIconButtonView.SetUI(unitIconButtonModel, iNum);
            // アニメーションの再生設定
            unitIconButtonView.StartTween(reset);

            UnitFavoriteDataRecord unitFavoriteDataRecord;
            // The favourite mark comes from the cached favourite data keyed by userUnitDataId;
            // OnPopupClose updates it after the detail popup closes.
            bool isFavoUnit = mstCashModelList.UnitFavoriteData.TryGetValue(unitIconButtonView.unitIconButtonModel.UserUnitData.userUnitDataId, out unitFavoriteDataRecord);
            unitIconButtonView.unitIcon.SetActiveFavo(isFavoUnit);

            UnitSelectionDataRecord unitSelectionDataRecord;
            bool isSelectionUnit = mstCashModelList.UnitSelectionData.TryGetValue(unitIconButtonView.unitIconButtonModel.UserUnitData.userUnitDataId, out unitSelectionDataRecord);
            unitIconButtonView.unitIcon.SetActiveSelection(isSelectionUnit);

            // ステータス値をセット(並び順適用時に設定される値からステータス値を適用)
            unitIconButtonView.unitIcon.SetStatusValue(UnitLogic.GetUnitIconStatus(unitIconButtonModel, selectedColumnType));
            // ユニットアイコンをセット
            unitIconButtonView.unitIcon.SetUnitStatus(selectedColumnType, UnitLogic.CheckUnitMaxLevel(unitIconButtonModel.UserUnitData.unitLevel, unitIconButtonModel.UnitMst));

            // タップ処理(UnitDetailPageの項目)系 & タップアニメーションの格納
            unitIconButtonView.OnLongTapStart = ShowUnitDetail;

            // The edit icon is shown when the unit's id is in the main or the sub deck list.
            unitIconButtonView.SetEditIcon(checkSetUnitDeck(unitIconButtonModel));

            // 同ページタイプに応じて、アイコンタップ時の挙動を定義
            if (RalvizoSingletonMonoBehaviour<UnitPageManager>.Instance.unitPageCategory == UnitPageCategory.ListPage)
            {
                // ユニット一覧タップ時の処理
                unitIconButtonView.ChangeClickSound = true;
                unitIconButtonView.OnClickIcon = ShowUnitDetail; 
            }
            else if (RalvizoSingletonMonoBehaviour<UnitPageManager>.Instance.unitPageCategory == UnitPageCategory.MergePage)
            {
                // 進化合成タップ時の処理
                unitIconButtonView.OnClickIcon = OnClickMergePage;
            }
            else if (RalvizoSingletonMonoBehaviour<UnitPageManager>.Instance.unitPageCategory == UnitPageCategory.EvolutionPage)
            {
                // 進化のユニットタップ時の処理
                unitIconButtonView.OnClickIcon = RalvizoSingletonMonoBehaviour<UnitPageManager>.Instance.OnClickIconByUnitEvolutionPage;
            }
        }
        /// <summary>ユニット進化合成のタップ時の処理</summary>
        /// <param name="icon">タップ対象のアイコン</param>
        public void OnClickMergePage(GameObject icon)
        {
            // Merge taps are ignored while the detail popup is open; OnPopupClose clears the flag.
            if (isUnitDetail)
            {
                return;
            }
            RalvizoSingletonMonoBehaviour<UnitPageManager>.Instance.OnClickIconByBaseUnitPage(icon);
        }
        /// <summary>ユニットの詳細ポップアップ表示処理</summary>
        /// <param name="icon">タップ対象のアイコン</param>
        public void ShowUnitDetail(GameObject icon)
        {
            // 詳細表示中フラグを立てる
            this.isUnitDetail = true;

            // タップされたアイコンのビューを取得
            UnitIconButtonView unitIconButtonView = icon.GetComponent<UnitIconButtonView>();
            // Kept so OnPopupClose can update this icon's favourite and selection marks.
            this.showDetailUnit = unitIconButtonView;
            // OnSuccess is called back once the detail resources have loaded.
            SingletonGameObjectComponent<UnitDetailGetResource>.Instance.StartLoadResource(unitIconButtonView.unitIconButtonModel, UnitDetailDesplay.Current, UnitDetailLayoutType.Normal, this.OnSuccess);
        }
        /// <summary>ユニットの詳細ポップアップ表示</summary>
        public void OnSuccess(UnitIconButtonModel res, UnitDetailDesplay desplay, UnitDetailLayoutType layoutType)
        {
            var unitDetailData = UnitLogic.GetUnitDetailData(res, desplay, layoutType);
            // The close callback is set before opening, so closing always returns to OnPopupClose.
            RalvizoSingletonMonoBehaviour<PopupManager>.Instance.unitDetail.OnPopupClose = OnPopupClose;
            RalvizoSingletonMonoBehaviour<PopupManager>.Instance.OpenUnitDetail(unitDetailData);
        }

        /// <summary>ユニット一覧ポップアップ閉じる処理 </summary>
        public void OnPopupClose(bool favorite, bool selection)
        {
            this.isUnitDetail = false;
            // showDetailUnit was set in ShowUnitDetail, which always runs before the popup opens.
            showDetailUnit.unitIcon.SetActiveFavo(favorite);
            showDetailUnit.unitIcon.SetActiveSelection(selection);
            // The cache is reloaded so cells bound later read the changed favourite and selection
            // data.
            mstCashModelList.RefreshData();
        }

        /// <summary>ユーザーが所持しているユニットリスト取得 </summary>
        public List<UnitIconButtonModel> GetMyUnitModelList(List<UnitIconButtonModel> tempOriginalUnitModelList)
        {
            //データベースアクセスのオブジェクトを取得
            UserUnitDataAccess userUnitDataAccess = new UserUnitDataAccess();
            //自身の所有ユニットデータを取得
            List<UserUnitDataRecord> myUnitRecordList = userUnitDataAccess.GetUserUnitDataListByUnitStatus(0);
            //所有ユニットリストをLinqにて、ユニットの作成時間でソートしながらUnitIconModelクラスに登録
            foreach (var myUnitRecord in myUnitRecordList.OrderByDescending(o => o.createdTime))
            {
                UnitIconButtonModel unitIconButtonModel = new UnitIconButtonModel();
                unitIconButtonModel.Initialize(myUnitRecord, mstCashModelList);
                // Records with no master entry are dropped, so the list can be shorter than the
                // owned record count.
                if (unitIconButtonModel.UnitMst == null)
                {
                    continue;
                }
                //格納完了
                tempOriginalUnitModelList.Add(unitIconButtonModel);
            }
            // The same list passed in is returned with the new models appended after any existing
            // ones.
            return tempOriginalUnitModelList;
        }

        /// <summary>画面表示時にデータをリセットする </summary>
        private void ResetData()
        {
            // isShow is set to false here and back to true at the end of Show, so ShowSelectionUnit
            // ignores toggle events raised during setup.
            isShow = false;
            this.isUnitDetail = false;
            this.myUnitModelList.Clear();

            // Empty lists make execSortAndFilter keep the loaded order until a sort is applied.
            elementPassList = new List<int>();
            abilityPassList = new List<int>();
            trapPassList = new List<int>();
            skillPassList = new List<int>();
            selectedColumnType = SortColumnTypeForUnit.None;
            selectedSortType = SortType.None;

            //選択中ユニットON/OFFは常にリセット
            Toggle toggle = toggleSelection.GetComponent<Toggle>();
            // This comes after isShow is cleared, so a toggle event raised here is ignored by
            // ShowSelectionUnit.
            toggle.isOn = false; // 状態をリセットする。(自動で実行されないので)
        }

        /// <summary>ユニットの所持数とユニット上限数を画面に表示させる </summary>
        private void UpdateUnitNum(int haveNum, int maxNum)
        {
            Text haveText = this.objNum.GetComponent<Text>();
            Text maxText = this.objMaxNum.GetComponent<Text>();
            // Writes both counts as plain decimal text into the page's own number labels.
            haveText.text = haveNum.ToString();
            maxText.text = maxNum.ToString();
        }

        /// <summary>ユニットのマスター情報にアクセスする </summary>
        private UnitMstCashModel GetUnitCash()
        {
            UnitMstCashModel unitMstCashModel = new UnitMstCashModel();
            // Each call builds a new cache and loads the master data into it.
            unitMstCashModel.getMstData();
            return unitMstCashModel;
        }

        /// <summary>ユニットソートのポップアップを表示する </summary>
        public void OnPopupUnitSort()
        {
            // Opens the sort popup with a title bar; no close callback is passed.
            PopupManager.Instance.MakePopup("ユニットソート", this.popupUnitSort, PopupManager.EnumTitle.On, null);

        }

        /// <summary>ユニット一覧から戻る処理 </summary>
        public override void BackPage()
        {
            //エラーポップアップがあった場合は、実行しない
            if (FindObjectsOfType<AppErrorPopupController>().Length > 0)
            {
                return;
            }
            // An open unit detail popup takes priority, so a back press closes it instead of
            // leaving the page.
            PopupUnitDetail unitDetails = (PopupUnitDetail)FindObjectOfType(typeof(PopupUnitDetail));
            if (unitDetails != null && unitDetails.isOpen)
            {
                unitDetails.CloseTweenScale();
                unitDetails.SetActiveUnitBackEffCover(false);
                return;
            }


            // Walks from the newest popup to the oldest and closes only the first active one; with
            // three popups, index 2 is checked first.
            for (int i = PopupManager.Instance.objListViewingPopup.Count; i > 0; i--)
            {
                if (PopupManager.Instance.objListViewingPopup[i - 1].GetComponent<PopupInner>().isActiveAndEnabled)
                {
                    PopupManager.Instance.objListViewingPopup[i - 1].GetComponent<PopupInner>().ClosePopup();
                    return;
                }
            }

            // Reached only when no popup is open, so the page switch happens on a back press with
            // nothing left to close.
            SoundManager.Instance.Play(Sound.Main.Se_Ui_Close);
            PageSwitcher.Instance.SwitchPage("UnitTopPage", null);
        }

        /// <summary>ソートボダんが押された時に実行させる </summary>
        public void ExecSort(UnitSortMenuModel model)
        {
            // Saved before applying, so LoadSortData on the next Show restores this sort.
            model.SaveSortData();
            this.SortFilter(model);
            unitSortButtonView.OnChengeButtonTitle(model);

        }

        /// <summary>ソートとソートのメニューが押された時に実行させる </summary>
        public void SortFilter(UnitSortMenuModel model)
        {
            this.elementPassList = model.ElementPassList;
            this.abilityPassList = model.AbilityPassList;
            this.trapPassList = model.TrapPassList;
            this.skillPassList = model.SkillPassList;
            this.selectedColumnType = model.SelectedColumnType;
            this.selectedSortType = model.SelectedSortType;
            // The stored column and sort type also decide which status each cell shows in
            // CreateUnitCell.
            this.remakeUnitIconList();
        }

        /// <summary>左上の保有ユニットトグルのON/OFFを切り替えた時に発火 </summary>
        public void ShowSelectionUnit()
        {
            // Toggle events raised before Show finishes are ignored.
            if (!isShow)
            {
                return;
            }
            // サウンド再生
            SoundManager.Instance.Play(Sound.Main.Se_Ui_Select);
            this.remakeUnitIconList();
            return;
        }

        private void remakeUnitIconList()
        {
            // Rebuilding from cacheList every time means filters don't pile up: a filter that hid
            // 3 units brings them back once it is cleared.
            myUnitModelList.Clear();
            UnitLogic.createCacheList<UnitIconButtonModel>(myUnitModelList, cacheList);
            this.setUnitIconSprite();
            // The scroll is reset before rebinding, so the new list is shown from the top.
            this.scrolLoop.ResetScroll();
            this.execSortAndFilter();
            this.execSelectionFilter();
            // execSortAndFilter can replace myUnitModelList with a new list, so the scroll logic
            // is given the current one.
            scrollLoopLogic.Initialize(this.UnitListPrefab, scrolLoop, myUnitModelList);
            this.makeUnitIconList();
            // The count shown is after filtering, so it can be lower than the owned count set in
            // Show.
            unitListView.SetUnitNum(this.myUnitModelList.Count, userDataRecord.maxUnit);
        }

        /// <summary>ソートメニューが押された時の処理 </summary>
        private void execSortAndFilter()
        {
            // どのソートにも引っかからなければ、無条件で現在状態を保持
            if (this.elementPassList.Count == 0)
            {
                // With no element chosen, the skill and ability filters and the column sort are
                // skipped too, and the list keeps its loaded order.
                return;
            }

            // The filters are chained lazily and run once, when ToList builds the new list.
            IEnumerable<UnitIconButtonModel> query = myUnitModelList;
            query = UnitSortUtility.filterAttributeType(query, elementPassList);
            query = UnitSortUtility.filterSkillType(query, skillPassList);
            query = UnitSortUtility.filterAbilityType(query, abilityPassList, trapPassList);
            query = UnitSortUtility.sortColumnType(query, selectedColumnType, selectedSortType);
            myUnitModelList = query.ToList<UnitIconButtonModel>();
        }

        /// <summary>
        /// 選択中ユニット表示切り替え
        /// </summary>
        private void execSelectionFilter()
        {
            // 左上の選択中ユニットトグルの状態を見て判定する
            Toggle toggle = toggleSelection.GetComponent<Toggle>();
            if (toggle.isOn)
            {
                // Walking backwards keeps RemoveAt from skipping the item after each one removed.
                for (int i = myUnitModelList.Count - 1; i >= 0; i--)
                {
                    if (!mstCashModelList.UnitSelectionData.ContainsKey(myUnitModelList[i].UserUnitData.userUnitDataId))
                    {
                        myUnitModelList.RemoveAt(i);
                    }
                }
            }
        }

        /// <summary>ユニットソートの条件クリアが押されたとき </summary>
        public void OnClickResetSort()
        {
            SoundManager.Instance.Play(Sound.Main.Se_Ui_Select);
            this.unitSortMenuModel.Reset();
        }

        /// <summary>引数をチェックしUnitPageManagerにページ情報を設定 </summary>
        private void checkParameters(object[] parameters)
        {
            if (parameters == null)
            {
                return;
            }
            // parameters[0] must be a boxed int: another type throws InvalidCastException, and an
            // empty array throws IndexOutOfRangeException.
            RalvizoSingletonMonoBehaviour<UnitPageManager>.Instance.unitPageCategory = (UnitPageCategory)((int)parameters[0]);
        }

        /// <summary>ヘルプボタン表示 </summary>
        private void checkHelpButton()
        {
            // The help button is shown only on the merge page and hidden in every other category.
            if (RalvizoSingletonMonoBehaviour<UnitPageManager>.Instance.unitPageCategory != UnitPageCategory.MergePage)
            {
                this.objHelpBtn.SetActive(false);
                return;
            }
            this.objHelpBtn.SetActive(true);
        }

        //ユニットがいずれかのデッキに登録されているか確認
        private bool checkSetUnitDeck(UnitIconButtonModel unitIconButtonModel)
        {
            // Both lists are checked and either match gives true.
            bool setUnitDeck = false;

            //メインデッキに登録されているものか確認
            if (unitDeckMainDataList.Contains(unitIconButtonModel.UserUnitData.userUnitDataId))
            {
                setUnitDeck = true;
            }
            //サブデッキに登録されているか確認
            if (unitDeckSubDataList.Contains(unitIconButtonModel.UserUnitData.userUnitDataId))
            {
                setUnitDeck = true;
            }

            return setUnitDeck;
        }
    }
}
