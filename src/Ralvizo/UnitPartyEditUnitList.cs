/*
 * Lets the player choose the unit for one slot (main, sub 1 or sub 2) of a unit deck, with the
 * slot and deck number read from UnitPageManager. MakeList must run first: it reads the stored
 * deck, copies its IDs into working "c" IDs, builds the owned-unit list, caches the full list and
 * fills the recycled scroll cells. Taps on cells change only the working IDs and refresh every
 * visible cell, the OK button state and the deck status panel. Sorting, filtering and the
 * selection toggle always rebuild the shown list from cacheList, then move deck members to the
 * front. OnClickOK sends the working IDs to UnitService, and the page switches back once the
 * response arrives.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Ralvizo;
using Lorroren;
using Lorroren.Common;
using Lorroren.ResourceManager;
using UnityEngine;
using UnityEngine.UI;

namespace Ralvizo
{
    /// <summary>
    /// ユニット編成リスト.
    /// </summary>
    public class UnitPartyEditUnitList : MonoBehaviour
    {
#pragma warning disable 0649
        /// <summary>
        /// Cell prefab passed to scrollLoopLogic.Initialize each time the list is built or rebuilt.
        /// </summary>
        [SerializeField]
        private GameObject objListPrefab;

        /// <summary>
        /// Status panel refreshed from a UnitDeck built from the working IDs, both in MakeList and
        /// after every tap.
        /// </summary>
        [SerializeField]
        private UnitDeckStatus deckStatus;

        [SerializeField]
        private ListScrollViewLoop scrolLoop;

        /// <summary>
        /// Caution text that OpenTweenScale fills before playing the scale tween.
        /// </summary>
        [SerializeField]
        private Text txtCaution;

        /// <summary>
        /// When on, execSelectionFilter keeps only units found in UnitSelectionData; resetData
        /// turns it off on each MakeList.
        /// </summary>
        [SerializeField]
        private Toggle toggleSelection;

        /// <summary>
        /// Reset in MakeList, then replaced by GetFlushData() once saved sort data is loaded, so
        /// the field may point to a different instance afterwards.
        /// </summary>
        [SerializeField]
        private UnitSortMenuModel unitSortMenuModel;

        [SerializeField]
        private UnitSortButtonView unitSortButtonView;
#pragma warning restore 0649

        /// <summary>
        /// リストの生成位置.
        /// </summary>
        public GameObject ListGeneratePoint;

        /// <summary>
        /// ユニットのモデル.
        /// </summary>
        public UnitMstCashModel mstCashModelList = new UnitMstCashModel();

        /// <summary>
        /// ユニットのモデルリスト.
        /// </summary>
        private List<UnitIconButtonModel> unitIconButtonModelList = new List<UnitIconButtonModel>();

        /// <summary>
        /// ユニットのキャッシュデータ管理用のリスト.
        /// </summary>
        private List<UnitIconButtonModel> cacheList = new List<UnitIconButtonModel>();

        /// <summary>
        /// ユニットアイコンの画像.
        /// </summary>
        public IDictionary<string, Texture2D> iconTexture = new Dictionary<string, Texture2D>();

        /// <summary>
        /// OKボタン.
        /// </summary>
        public Button okButton;

        /// <summary>
        /// UnitDeckViewクラス.
        /// </summary>
        public UnitDeckView unitDeckView;

        /// <summary>
        /// Unit
        /// </summary>
        public UnitDeckMainDataAccess unitDeckMainDataAccess = new UnitDeckMainDataAccess();

        /// <summary>
        /// Unit
        /// </summary>
        public UnitDeckSubDataAccess unitDeckSubDataAccess = new UnitDeckSubDataAccess();

        /// <summary>
        /// 選択ボタンStart演出.
        /// </summary>
        public uTools.uTweenScale tweenScale;

        /// <summary>
        /// Stored deck IDs as read in MakeList; 0 means the slot is empty. They stay fixed while
        /// the page is open and are compared with the working IDs to tell whether anything changed.
        /// </summary>
        private long mainUserUnitDataId;
        private long subUserUnitDataId1;
        private long subUserUnitDataId2;
        /// <summary>
        /// Working IDs changed by OnClickUnit; they drive cell markers, front-of-list order, the
        /// status panel and what OnClickOK sends.
        /// </summary>
        private long cMainUserUnitDataId;
        private long cSubUserUnitDataId1;
        private long cSubUserUnitDataId2;
        /// <summary>
        /// Skill ID of the working main unit's skill master, or 0 with no main; sub units whose
        /// skill matches it get a bonus marker.
        /// </summary>
        private int mainUnitSkillId;
        /// <summary>
        /// Page parameters kept so OK and Back can reopen the party edit page with the same
        /// arguments.
        /// </summary>
        private object[] parameters;
        /// <summary>
        /// Cell whose long tap opened the detail popup; OnPopupClose writes the popup's favourite
        /// and selection flags back to it.
        /// </summary>
        private UnitPartyEditUnitListPrefab showDetailUnit;
        private ScrollLoopLogic<UnitIconButtonModel> scrollLoopLogic = new ScrollLoopLogic<UnitIconButtonModel>();
        /// <summary>
        /// Filter pass lists copied from the sort menu by SortFilter; an empty attribute list makes
        /// execSortAndFilter skip all filtering and sorting.
        /// </summary>
        private List<int> attributePassList;
        private List<int> skillPassList;
        private List<int> abilityPassList;
        private List<int> trapPassList;
        /// <summary>
        /// Chosen sort column, also used to pick the status value each icon shows.
        /// </summary>
        private SortColumnTypeForUnit selectedColumnType;
        private SortType selectedSortType;

        /// <summary>
        /// パーティ編集されているユニットリスト.
        /// </summary>
        private List<long> selectDeckUnitList = new List<long>();

        /// <summary>
        /// 詳細ボタンの演出中.
        /// </summary>
        private bool isUnitDetail = false;

        /// <summary>
        /// 表示中.
        /// </summary>
        private bool isShow = false;

        /// <summary>
        /// Start this instance.
        /// </summary>
        private void Start()
        {
        }

        /// <summary>
        /// リストの作成
        /// </summary>
        /// <param name="parameters"></param>
        public void MakeList(object[] parameters)
        {
            // Kept for the page switch done by OnClickOK and OnClickBackPage.
            this.parameters = parameters;

            // Clears stored IDs, lists, filters and flags before new records are read, so a reused
            // component does not carry over the previous deck.
            resetData();

            unitSortMenuModel.Reset();
            unitSortMenuModel.ResetTabButton();
            unitSortButtonView.Reset();

            mstCashModelList = GetUnitCash();
            unitDeckView = GetComponent<UnitDeckView>();
            // A missing main record leaves all three stored IDs at 0, since resetData already
            // zeroed the sub IDs.
            UnitDeckMainDataRecord mainRecord = unitDeckMainDataAccess.GetUnitDeckMainDataByDeckNo(RalvizoSingletonMonoBehaviour<UnitPageManager>.Instance.unitDeckNo);
            mainUserUnitDataId = mainRecord != null ? mainRecord.userUnitDataId : 0L;
            if (mainRecord != null)
            {
                List<UnitDeckSubDataRecord> recordList = unitDeckSubDataAccess.GetUnitDeckSubDataByMainId(mainRecord.unitDeckMainDataId);
                // Sub records are matched by subNo 1 and 2; a missing record gives 0, so a deck
                // with only subNo 2 yields sub1 = 0 and sub2 = its unit.
                UnitDeckSubDataRecord recordSub1 = recordList.Where(w => w.subNo == 1).FirstOrDefault();
                subUserUnitDataId1 = recordSub1 != null ? recordSub1.userUnitDataId : 0L;
                UnitDeckSubDataRecord recordSub2 = recordList.Where(w => w.subNo == 2).FirstOrDefault();
                subUserUnitDataId2 = recordSub2 != null ? recordSub2.userUnitDataId : 0L;
            }

            // Working IDs start equal to the stored ones, so CheckOkButton keeps OK disabled until
            // a tap changes the current slot.
            cMainUserUnitDataId = mainUserUnitDataId;
            cSubUserUnitDataId1 = subUserUnitDataId1;
            cSubUserUnitDataId2 = subUserUnitDataId2;

            // Needs the stored IDs just read; it lists the other two slots' units, which stay
            // grayed out for the whole session.
            setSelectedUnitData();

            // Computed before any cell is built, because GetSkillBonusStatus compares each sub
            // candidate against it.
            setMainUnitSkillId();

            // Appends to the list that resetData cleared, so no unit is added twice across
            // repeated MakeList calls.
            unitIconButtonModelList = GetMyUnitModelList(unitIconButtonModelList);
            // Puts the current main, sub 1 and sub 2 units first, in that order.
            unitIconButtonModelList = GetSortUnitModelList(unitIconButtonModelList);

            UnitLogic.SetAbilityDataUnitModel(unitIconButtonModelList);
            // cacheList holds the full unfiltered set; every later rebuild starts from it, so
            // filters never lose units for good.
            cacheList.Clear();
            UnitLogic.createCacheList(cacheList, unitIconButtonModelList);
            // The empty-data tile depends on the total count before any filter.
            unitDeckView.SetActiveNoDataTile(unitIconButtonModelList.Count);
            scrollLoopLogic.Initialize(objListPrefab, scrolLoop, unitIconButtonModelList);
            scrollLoopLogic.OnScrollUp = OnScrollUp;
            scrollLoopLogic.OnScrollDown = OnScrollDown;
            // Gives a disabled OK button here, because working and stored IDs are still equal.
            CheckOkButton();
            // From here on ShowSelectionUnit reacts to the toggle.
            isShow = true;
            // With no owned units, sort, filter, the status panel and icon loading are all
            // skipped.
            if (unitIconButtonModelList.Count >= 1)
            {
                // Loads the saved sort settings; SortFilter then saves them back and rebuilds the
                // list with them.
                unitSortMenuModel.LoadSortData();
                unitSortMenuModel = unitSortMenuModel.GetFlushData();
                unitSortButtonView.OnChengeButtonTitle(unitSortMenuModel);
                SortFilter(unitSortMenuModel);

                // A throwaway UnitDeck built from the working IDs gives the data for the status
                // panel; only its first entry is used.
                UnitDeck unitDeckClone = new UnitDeck();
                unitDeckClone.Initialize(cMainUserUnitDataId, cSubUserUnitDataId1, cSubUserUnitDataId2);
                var deck = UnitLogic.GetUnitDeckSimpleData(unitDeckClone.UnitDeckList[0]);
                this.deckStatus.SetUIStatus(deck);

                // 詳細情報を詳しく設定する
                this.StartCoroutine("GenerateViewSync", new List<UnitIconButtonModel>(unitIconButtonModelList));
            }
        }

        /// <summary>
        /// Generates the text view synchronize.
        /// </summary>
        /// <returns>The view synchronize.</returns>
        /// <param name="unitIconModelList">UnitIconModel list.</param>
        private IEnumerator GenerateViewSync(List<UnitIconButtonModel> unitIconModelList)
        {
            // Loads icons one at a time; each load finishes before the next starts.
            foreach (UnitIconButtonModel unitIconModel in unitIconModelList)
            {
                List<string> urlList = new List<string>();
                // The texture path is the shared icon folder path, the master record's image name
                // and ".png".
                urlList.Add(RalvizoSingletonMonoBehaviour<ViewElementEintity>.Instance.strUnitIconImagePath + unitIconModel.UnitMst.image + ".png");

                // テクスチャロード
                using (TextureLoader loader = new TextureLoader(urlList))
                {
                    // Waits for the loader's coroutine; the callback stores the loaded texture on
                    // the same model object the list holds.
                    yield return StartCoroutine(loader.LoadNew((texture) =>
                    {
                        unitIconModel.unitIconSprite = texture;
                    }));
                }
            }
        }

        /// <summary>
        /// リストスクロール用のアップ関数.
        /// </summary>
        /// <param name="obj">GameObject.</param>
        public void OnScrollUp(GameObject obj, UnitIconButtonModel model)
        {
            // Called when the scroll loop recycles a cell; the cell is fully rebuilt for its new
            // model with row index 0.
            UnitPartyEditUnitListPrefab prefab = obj.GetComponent<UnitPartyEditUnitListPrefab>();
            CreateUnitCell(model, obj, 0);
            setActiveUnitIcon(prefab);
        }

        /// <summary>
        /// リストスクロール用のダウン関数.
        /// </summary>
        /// <param name="obj">GameObject.</param>
        public void OnScrollDown(GameObject obj, UnitIconButtonModel model)
        {
            // Does the same as OnScrollUp, so both scroll directions bind cells the same way.
            UnitPartyEditUnitListPrefab prefab = obj.GetComponent<UnitPartyEditUnitListPrefab>();
            CreateUnitCell(model, obj, 0);
            setActiveUnitIcon(prefab);
        }

        /// <summary>
        /// アイコン画像の設定.
        /// </summary>
        private void setUnitIconSprite()
        {
            // Models whose icon path is not a key in iconTexture keep whatever sprite they already
            // have.
            for (int i = 0; i < unitIconButtonModelList.Count; i++)
            {
                if (iconTexture.ContainsKey(RalvizoSingletonMonoBehaviour<ViewElementEintity>.Instance.strUnitIconImagePath + unitIconButtonModelList[i].UnitMst.image + ".png"))
                {
                    var tex = iconTexture[RalvizoSingletonMonoBehaviour<ViewElementEintity>.Instance.strUnitIconImagePath + unitIconButtonModelList[i].UnitMst.image + ".png"];
                    // Builds a sprite that covers the whole texture, with pivot at its bottom-left
                    // corner.
                    unitIconButtonModelList[i].unitIconSprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), Vector2.zero);
                }
            }
        }

        /// <summary>
        /// リストの作成.
        /// </summary>
        private void makeUnitIconList()
        {
            int num = 0;
            // constraintCount is the number of columns, so index = num / colMax is the row; with 5
            // columns the 7th cell (num 6) gets row 1.
            int colMax = ListGeneratePoint.GetComponent<UnityEngine.UI.GridLayoutGroup>().constraintCount;
            List<GameObject> objList = scrolLoop.GetObjList();
            // Fills as many cells as both the pool and the model list allow; with 20 pooled cells
            // and 12 models only the first 12 are activated and bound.
            for (int count = 0, size = objList.Count, itemSize = unitIconButtonModelList.Count; count < size && count < itemSize; count++)
            {
                objList[count].SetActive(true);
                int index = num / colMax;
                CreateUnitCell(unitIconButtonModelList[count], objList[count], index);
                num++;
            }

            // The scroll loop gets the full model count, not the pooled count, so it can scroll
            // through all units.
            GetComponent<ListScrollViewLoop>().iDataNum = unitIconButtonModelList.Count;
        }

        /// <summary>
        /// UnitIconを作る.
        /// </summary>
        /// <param name="unitIconObj">UnitIconオブジェクト.</param>
        public void CreateUnitCell(UnitIconButtonModel unitIconButtonModel, GameObject unitIconObj, int iNum)
        {
            UnitPartyEditUnitListPrefab unitListPrefab = unitIconObj.GetComponent<UnitPartyEditUnitListPrefab>();
            // Initialize comes before SetUI so the cell starts from its default state before new
            // data is applied.
            unitListPrefab.Initialize();
            unitListPrefab.SetUI(unitIconButtonModel, false, false, iNum, GetSkillBonusStatus(unitIconButtonModel));
            unitListPrefab.StartTween();
            unitListPrefab.SetData(this);
            unitListPrefab.SetActiveSubIcon(false);

            // A long tap opens the detail popup rather than selecting the unit.
            unitListPrefab.OnLongTapStart = ShowUnitDetail;
            // The favourite and selection markers come from the cache dictionaries keyed by
            // userUnitDataId, which OnPopupClose refreshes.
            unitListPrefab.unitIcon.SetActiveFavo(mstCashModelList.UnitFavoriteData.ContainsKey(unitListPrefab.unitIconButtonModel.UserUnitData.userUnitDataId));
            unitListPrefab.unitIcon.SetActiveSelection(mstCashModelList.UnitSelectionData.ContainsKey(unitListPrefab.unitIconButtonModel.UserUnitData.userUnitDataId));

            // The status value and max-level state depend on the chosen sort column.
            unitListPrefab.unitIcon.SetStatusValue(UnitLogic.GetUnitIconStatus(unitIconButtonModel, selectedColumnType));
            unitListPrefab.unitIcon.SetUnitStatus(selectedColumnType, UnitLogic.CheckUnitMaxLevel(unitIconButtonModel.UserUnitData.unitLevel, unitIconButtonModel.UnitMst));
            // Runs last so the slot markers and gray-out replace the SetActiveSubIcon(false)
            // above.
            setActiveUnitIcon(unitListPrefab);
        }

        /// <summary>
        /// UnitIconの習得したUnitDataを取得
        /// </summary>
        /// <returns>習得ユニットのIconModelのリスト</returns>
        public List<UnitIconButtonModel> GetMyUnitModelList(List<UnitIconButtonModel> tempOriginalUnitModelList)
        {
            UserUnitDataAccess userUnitDataAccess = new UserUnitDataAccess();

            // Only records with unit status 0 are listed.
            List<UserUnitDataRecord> userUnitDataList = userUnitDataAccess.GetUserUnitDataListByUnitStatus(0);

            // Newest units first by createdTime; GetSortUnitModelList keeps this order for units
            // that are not in the deck.
            foreach (UserUnitDataRecord unitData in userUnitDataList.OrderByDescending(o => o.createdTime))
            {
                UnitIconButtonModel unitModel = new UnitIconButtonModel();
                unitModel.Initialize(unitData, this.mstCashModelList);

                // Units whose master record cannot be resolved are left out of the list.
                if (unitModel.UnitMst == null)
                {
                    continue;
                }

                unitModel.maxRarity = unitModel.UnitMst.maxRarity;
                tempOriginalUnitModelList.Add(unitModel);
            }

            return tempOriginalUnitModelList;
        }

        /// <summary>
        /// 載せ変えの為ユニットをソート
        /// </summary>
        /// <param name="tmpUnitModelList"></param>
        /// <returns></returns>
        public List<UnitIconButtonModel> GetSortUnitModelList(List<UnitIconButtonModel> tmpUnitModelList)
        {
            // Slot array indexed by checkSetUnitDeck: 0 main, 1 sub 1, 2 sub 2.
            UnitIconButtonModel[] mainSubModelList = new UnitIconButtonModel[3];
            List<UnitIconButtonModel> returnModelList = new List<UnitIconButtonModel>();
            foreach (UnitIconButtonModel unitIconButtonModel in tmpUnitModelList)
            {
                int findIndex = checkSetUnitDeck(unitIconButtonModel);
                // Deck members are held back from the normal order; a later model with the same ID
                // would overwrite the slot.
                if (findIndex >= 0)
                {
                    mainSubModelList[findIndex] = unitIconButtonModel;
                    continue;
                }

                returnModelList.Add(unitIconButtonModel);
            }

            // Inserting at 0 from slot 2 down to slot 0 leaves main, sub 1, sub 2 in front; with
            // main A, sub2 C and no sub1 the list starts A, C, then the rest.
            for (int i = 2; i >= 0; i--)
            {
                UnitIconButtonModel unitIconButtonModel = mainSubModelList[i];
                if (unitIconButtonModel == null)
                {
                    continue;
                }

                returnModelList.Insert(0, unitIconButtonModel);
            }

            return returnModelList;
        }

        /// <summary>
        /// Refreshes every visible cell after a tap, since the unit that lost a slot must drop its
        /// marker and bonus state too.
        /// </summary>
        private void CheckUnitIconActive()
        {
            var objList = scrolLoop.GetObjList();
            for (int count = 0, size = objList.Count; count < size; count++)
            {
                // Pool cells beyond the model count are not bound to a current model and are
                // skipped.
                if (unitIconButtonModelList.Count <= count)
                {
                    continue;
                }

                UnitPartyEditUnitListPrefab unitListPrefab = objList[count].GetComponent<UnitPartyEditUnitListPrefab>();
                // Rebuilds from the model already bound to the cell, with row index 0.
                unitListPrefab.SetUI(unitListPrefab.unitIconButtonModel, false, false, 0, this.GetSkillBonusStatus(unitListPrefab.unitIconButtonModel));
                unitListPrefab.unitIcon.SetStatusValue(UnitLogic.GetUnitIconStatus(unitListPrefab.unitIconButtonModel, selectedColumnType));
                unitListPrefab.unitIcon.SetUnitStatus(selectedColumnType, UnitLogic.CheckUnitMaxLevel(unitListPrefab.unitIconButtonModel.UserUnitData.unitLevel, unitListPrefab.unitIconButtonModel.UnitMst));
                setActiveUnitIcon(unitListPrefab);
            }
        }

        /// <summary>
        /// メインかサブかのアクティヴ処理
        /// </summary>
        /// <param name="listPrefab"></param>
        private void setActiveUnitIcon(UnitPartyEditUnitListPrefab listPrefab)
        {
            // Markers and gray-out are cleared first so a recycled cell does not keep the previous
            // unit's state.
            long unitUserDataID = listPrefab.unitIconButtonModel.UserUnitData.userUnitDataId;
            listPrefab.SetActiveMain(false);
            listPrefab.SetActiveSubIcon(false);
            listPrefab.SetActiveSubIcon2(false);
            listPrefab.SetGrayOut(false);

            // A unit matching a working ID gets that slot's marker, and its ID is also written to
            // UnitPageManager.
            if (this.cMainUserUnitDataId == unitUserDataID)
            {
                listPrefab.SetActiveMain(true);
                RalvizoSingletonMonoBehaviour<UnitPageManager>.Instance.mainUnitUserUnitDataId = unitUserDataID;
            }

            if (this.cSubUserUnitDataId1 == unitUserDataID)
            {
                listPrefab.SetActiveSubIcon(true);
                RalvizoSingletonMonoBehaviour<UnitPageManager>.Instance.subUnit1UserUnitDataId = unitUserDataID;
            }

            if (this.cSubUserUnitDataId2 == unitUserDataID)
            {
                listPrefab.SetActiveSubIcon2(true);
                RalvizoSingletonMonoBehaviour<UnitPageManager>.Instance.subUnit2UserUnitDataId = unitUserDataID;
            }

            // Units held by the other two stored slots are grayed out, no matter what the working
            // IDs now say.
            if (this.selectDeckUnitList.Contains(listPrefab.unitIconButtonModel.UserUnitData.userUnitDataId))
            {
                listPrefab.SetGrayOut(true);
            }
        }

        /// <summary>
        /// アイコンをタッチ時のイベントハンドラ.
        /// </summary>
        public void OnClickUnit(GameObject obj)
        {
            // Taps are ignored while the detail popup is open; OnPopupClose clears the flag.
            if (isUnitDetail)
            {
                return;
            }

            SingletonMonoBehaviour<SoundManager>.Instance.Play(Sound.Main.Se_Ui_Select);

            UnitPartyEditUnitListPrefab listPrefab = obj.GetComponent<UnitPartyEditUnitListPrefab>();

            string strUnitAlreadyRegisteredMessage = Lorroren.Localize.T.Get().GetString("パーティーに編成されているため\n選択できません");

            // For each slot type a tap does one of three things: a unit already in another working
            // slot shows the caution message, the unit already in this slot is removed (ID set to
            // 0), and any other unit replaces it.
            if (RalvizoSingletonMonoBehaviour<UnitPageManager>.Instance.deckType == UnitDeckType.Main)
            {
                if (this.cSubUserUnitDataId1 == listPrefab.unitIconButtonModel.UserUnitData.userUnitDataId
                    || this.cSubUserUnitDataId2 == listPrefab.unitIconButtonModel.UserUnitData.userUnitDataId)
                {
                    this.OpenTweenScale(strUnitAlreadyRegisteredMessage);
                }
                else if (this.cMainUserUnitDataId == listPrefab.unitIconButtonModel.UserUnitData.userUnitDataId)
                {
                    // Deselecting the main also clears mainUnitSkillId, so no sub candidate shows
                    // a skill bonus.
                    listPrefab.SetActiveMain(false);
                    listPrefab.SetGrayOut(false);
                    this.cMainUserUnitDataId = 0L;
                    setMainUnitSkillId();
                }
                else
                {
                    // Selecting a new main updates mainUnitSkillId, which CheckUnitIconActive then
                    // uses for bonus markers.
                    listPrefab.SetActiveMain(true);
                    listPrefab.SetGrayOut(true);
                    this.cMainUserUnitDataId = listPrefab.unitIconButtonModel.UserUnitData.userUnitDataId;
                    setMainUnitSkillId();
                }

                // Called after every Main-slot tap, including the caution case.
                RalvizoSingletonMonoBehaviour<TutorialLeadView>.Instance.PlayTutorialLead();
            }
            else if (RalvizoSingletonMonoBehaviour<UnitPageManager>.Instance.deckType == UnitDeckType.Sub1)
            {
                if (this.cMainUserUnitDataId == listPrefab.unitIconButtonModel.UserUnitData.userUnitDataId
                    || this.cSubUserUnitDataId2 == listPrefab.unitIconButtonModel.UserUnitData.userUnitDataId)
                {
                    this.OpenTweenScale(strUnitAlreadyRegisteredMessage);
                }
                else if (this.cSubUserUnitDataId1 == listPrefab.unitIconButtonModel.UserUnitData.userUnitDataId)
                {
                    // Only the sub 1 working ID changes; mainUnitSkillId is left as it is.
                    listPrefab.SetActiveSubIcon(false);
                    this.cSubUserUnitDataId1 = 0L;
                }
                else
                {
                    listPrefab.SetActiveSubIcon(true);
                    this.cSubUserUnitDataId1 = listPrefab.unitIconButtonModel.UserUnitData.userUnitDataId;
                }
            }
            else if (RalvizoSingletonMonoBehaviour<UnitPageManager>.Instance.deckType == UnitDeckType.Sub2)
            {
                if (this.cMainUserUnitDataId == listPrefab.unitIconButtonModel.UserUnitData.userUnitDataId
                    || this.cSubUserUnitDataId1 == listPrefab.unitIconButtonModel.UserUnitData.userUnitDataId)
                {
                    this.OpenTweenScale(strUnitAlreadyRegisteredMessage);
                }
                else if (this.cSubUserUnitDataId2 == listPrefab.unitIconButtonModel.UserUnitData.userUnitDataId)
                {
                    listPrefab.SetActiveSubIcon2(false);
                    this.cSubUserUnitDataId2 = 0L;
                }
                else
                {
                    listPrefab.SetActiveSubIcon2(true);
                    this.cSubUserUnitDataId2 = listPrefab.unitIconButtonModel.UserUnitData.userUnitDataId;
                }
            }

            // Refresh and OK check come after the working IDs change, so markers, bonus state and
            // the button all match the new choice.
            CheckUnitIconActive();
            CheckOkButton();

            // The status panel shows the working deck, including unconfirmed changes.
            UnitDeck unitDeckClone = new UnitDeck();
            unitDeckClone.Initialize(cMainUserUnitDataId, cSubUserUnitDataId1, cSubUserUnitDataId2);
            var deck = UnitLogic.GetUnitDeckSimpleData(unitDeckClone.UnitDeckList[0]);
            this.deckStatus.SetUIStatus(deck);
        }

        /// <summary>
        /// 編成確定ボタンのイベントハンドラ.
        /// </summary>
        public void OnClickOK()
        {
            SingletonMonoBehaviour<SoundManager>.Instance.Play(Sound.Main.Se_Ui_Decide);

            // Main mode sends only the main ID; both sub modes send both sub IDs together.
            if (RalvizoSingletonMonoBehaviour<UnitPageManager>.Instance.deckType == UnitDeckType.Main)
            {
                Action<UnitDeckMainDataRes> unitDeckMainRes = delegate(UnitDeckMainDataRes res)
                {
                    // Once the main is saved, this deck number is recorded as the active deck,
                    // then the page switches.
                    UnitDeckActiveAccess deckActiveAccess = new UnitDeckActiveAccess ();
                    deckActiveAccess.UpdateUnitDeckActiveData(RalvizoSingletonMonoBehaviour<UnitPageManager>.Instance.unitDeckNo);
                    SingletonGameObjectComponent<PageSwitcher>.Instance.SwitchPage("UnitPartyEditPage", this.parameters);
                };

                UnitService.SetUnitDeckMain(this.cMainUserUnitDataId, RalvizoSingletonMonoBehaviour<UnitPageManager>.Instance.unitDeckNo, unitDeckMainRes);

                // Runs right after the request is issued, without waiting for the response.
                RalvizoSingletonMonoBehaviour<TutorialLeadView>.Instance.PlayTutorialLead();
            }
            else
            {
                Action<UnitDeckSubDataRes> unitSubRes = delegate(UnitDeckSubDataRes res)
                {
                    SingletonGameObjectComponent<PageSwitcher>.Instance.SwitchPage("UnitPartyEditPage", this.parameters);
                };

                UnitService.SetUnitDeckSub(cSubUserUnitDataId1, cSubUserUnitDataId2, RalvizoSingletonMonoBehaviour<UnitPageManager>.Instance.unitDeckNo, unitSubRes);
            }
        }

        /// <summary>
        /// OKボタンの活性確認.
        /// </summary>
        public void CheckOkButton()
        {
            // Disabled by default; each branch enables it only under its own rule and returns.
            this.okButton.interactable = false;
            if (RalvizoSingletonMonoBehaviour<UnitPageManager>.Instance.deckType == UnitDeckType.Main)
            {
                // The main must differ from the stored one and be nonzero, so clearing the main
                // can never be confirmed.
                if (this.mainUserUnitDataId != cMainUserUnitDataId && this.cMainUserUnitDataId > 0L)
                {
                    this.okButton.interactable = true;
                }

                return;
            }

            if (RalvizoSingletonMonoBehaviour<UnitPageManager>.Instance.deckType == UnitDeckType.Sub1)
            {
                // A sub change also needs a main in the working deck, plus the deck number rule in
                // checkRemoveUnitIconByDeck.
                if (this.subUserUnitDataId1 != cSubUserUnitDataId1 && this.cMainUserUnitDataId > 0L && checkRemoveUnitIconByDeck(cSubUserUnitDataId1))
                {
                    this.okButton.interactable = true;
                }

                return;
            }

            if (RalvizoSingletonMonoBehaviour<UnitPageManager>.Instance.deckType == UnitDeckType.Sub2)
            {
                if (this.subUserUnitDataId2 != cSubUserUnitDataId2 && this.cMainUserUnitDataId > 0L && checkRemoveUnitIconByDeck(cSubUserUnitDataId2))
                {
                    this.okButton.interactable = true;
                }

                return;
            }
        }

        private bool checkRemoveUnitIconByDeck(long userUnitDataId)
        {
            // Deck 2 and above allow any sub value, including 0; deck 1 needs a nonzero sub, so
            // its sub slots cannot be emptied; other numbers give false.
            if (RalvizoSingletonMonoBehaviour<UnitPageManager>.Instance.unitDeckNo >= 2)
            {
                return true;
            }

            // Example: on deck 1, changing sub 1 from unit 55 to 0 gives false and OK stays
            // disabled.
            return RalvizoSingletonMonoBehaviour<UnitPageManager>.Instance.unitDeckNo == 1 && userUnitDataId > 0L ? true : false;
        }

        /// <summary>
        /// 編成されているUnitの情報を格納
        /// </summary>
        private void setSelectedUnitData()
        {
            // Collects the nonzero stored IDs of the two slots not being edited; built from stored
            // IDs, so it does not follow taps.
            if (RalvizoSingletonMonoBehaviour<UnitPageManager>.Instance.deckType == UnitDeckType.Main)
            {
                if (subUserUnitDataId1 > 0L)
                {
                    selectDeckUnitList.Add(subUserUnitDataId1);
                }

                if (subUserUnitDataId2 > 0L)
                {
                    selectDeckUnitList.Add(subUserUnitDataId2);
                }
            }
            else if (RalvizoSingletonMonoBehaviour<UnitPageManager>.Instance.deckType == UnitDeckType.Sub1)
            {
                if (mainUserUnitDataId > 0L)
                {
                    selectDeckUnitList.Add(mainUserUnitDataId);
                }

                if (subUserUnitDataId2 > 0L)
                {
                    selectDeckUnitList.Add(subUserUnitDataId2);
                }
            }
            else if (RalvizoSingletonMonoBehaviour<UnitPageManager>.Instance.deckType == UnitDeckType.Sub2)
            {
                if (subUserUnitDataId1 > 0L)
                {
                    selectDeckUnitList.Add(subUserUnitDataId1);
                }

                if (mainUserUnitDataId > 0L)
                {
                    selectDeckUnitList.Add(mainUserUnitDataId);
                }
            }
        }

        /// <summary>
        /// Ss the how unit detail.
        /// </summary>
        /// <param name="icon">Icon.</param>
        public void ShowUnitDetail(GameObject icon)
        {
            // Blocks unit taps until OnPopupClose runs.
            isUnitDetail = true;
            var unitIcon = icon.GetComponent<UnitPartyEditUnitListPrefab>();
            this.showDetailUnit = unitIcon;

            UnitDetailGetResource unitDetailGetResource = SingletonGameObjectComponent<UnitDetailGetResource>.Instance;

            // Loads detail resources for the unit's current state; OnSuccess is called with the
            // loaded model.
            unitDetailGetResource.StartLoadResource(
                unitIcon.unitIconButtonModel,
                UnitDetailDesplay.Current,
                UnitDetailLayoutType.Normal,
                OnSuccess);
        }

        public void OnSuccess(UnitIconButtonModel res, UnitDetailDesplay desplay, UnitDetailLayoutType layoutType)
        {
            PopupUnitDetail.UnitDetailData data = UnitLogic.GetUnitDetailData(res, desplay, layoutType);
            // The close callback is registered before the popup opens so closing it always reaches
            // this list.
            RalvizoSingletonMonoBehaviour<PopupManager>.Instance.unitDetail.OnPopupClose = OnPopupClose;
            RalvizoSingletonMonoBehaviour<PopupManager>.Instance.OpenUnitDetail(data);
        }

        public void OnPopupClose(bool favorite, bool selection)
        {
            isUnitDetail = false;
            // The popup's favourite and selection flags are shown on the cell that opened it, and
            // the cache is reloaded for cells built later.
            showDetailUnit.unitIcon.SetActiveFavo(favorite);
            showDetailUnit.unitIcon.SetActiveSelection(selection);
            this.mstCashModelList.RefreshData();
        }

        private UnitMstCashModel GetUnitCash()
        {
            // Builds a new cache and fills it with master data on each MakeList.
            var cashModelList = new UnitMstCashModel();
            cashModelList.getMstData();
            return cashModelList;
        }

        public void OpenTweenScale(string message)
        {
            txtCaution.text = message;
            this.tweenScale.gameObject.SetActive(true);
            // CallbackSelectUnit removes every listener when the tween ends, so the next caution
            // adds its listener to an empty list.
            this.tweenScale.onFinished.AddListener(this.CallbackSelectUnit);
            this.tweenScale.Play(uTools.PlayDirection.Forward);
        }

        private void CallbackSelectUnit()
        {
            // Resets the tween to its start and hides it so the next caution plays from the
            // beginning.
            this.tweenScale.onFinished.RemoveAllListeners();
            this.tweenScale.ResetBegin();
            this.tweenScale.gameObject.SetActive(false);
        }

        private void setMainUnitSkillId()
        {
            // With no working main, the skill ID is 0.
            if (this.cMainUserUnitDataId == 0L)
            {
                this.mainUnitSkillId = 0;
                return;
            }

            // Follows user record to unit master to skill master; the lookups assume the record
            // and both master entries exist.
            UserUnitDataAccess da = new UserUnitDataAccess();
            var unitDataRecord = da.GetUserUnitData(this.cMainUserUnitDataId);

            var unitMstRecord = mstCashModelList.UnitMstAll[unitDataRecord.unitMstId];
            var unitSkillRecord = mstCashModelList.UnitSKillMstAll[unitMstRecord.unitSkillMstId];
            this.mainUnitSkillId = unitSkillRecord.skillId;
        }

        private UnitDeckSkillBonus GetSkillBonusStatus(UnitIconButtonModel unitIconButtonModel)
        {
            // Skill bonus markers appear only when editing a sub slot.
            if (RalvizoSingletonMonoBehaviour<UnitPageManager>.Instance.deckType == UnitDeckType.Main)
            {
                return UnitDeckSkillBonus.None;
            }

            // Units grayed out by the other stored slots never show a bonus.
            if (this.selectDeckUnitList.Contains(unitIconButtonModel.UserUnitData.userUnitDataId))
            {
                return UnitDeckSkillBonus.None;
            }

            var unitMstRecord = mstCashModelList.UnitMstAll[unitIconButtonModel.UnitMst.unitMstId];
            var unitSkillRecord = mstCashModelList.UnitSKillMstAll[unitMstRecord.unitSkillMstId];
            // Only sub candidates whose skill ID equals the working main's skill ID can get a
            // bonus.
            if (unitSkillRecord.skillId == this.mainUnitSkillId)
            {
                // multiBar = floor(skillLevel × UpSkillLvSameSubUnit) + 1, which is at least 1
                // whenever the product is zero or more, and then gives White.
                int multiBar = Mathf.FloorToInt(unitIconButtonModel.UserUnitData.skillLevel * UnitLogic.UpSkillLvSameSubUnit) + 1;
                return multiBar > 0 ? UnitDeckSkillBonus.White : UnitDeckSkillBonus.None;
            }

            return UnitDeckSkillBonus.None;
        }

        private int checkSetUnitDeck(UnitIconButtonModel unitIconButtonModel)
        {
            // Checked in order main, sub 1, sub 2; returns -1 for units outside the working deck.
            if (this.cMainUserUnitDataId == unitIconButtonModel.UserUnitData.userUnitDataId)
            {
                return 0;
            }

            if (this.cSubUserUnitDataId1 == unitIconButtonModel.UserUnitData.userUnitDataId)
            {
                return 1;
            }

            if (this.cSubUserUnitDataId2 == unitIconButtonModel.UserUnitData.userUnitDataId)
            {
                return 2;
            }

            return -1;
        }

        /// <summary>
        /// ソートかフィルタリングをします。
        /// </summary>
        /// <param name="model"></param>
        public void SortFilter(UnitSortMenuModel model)
        {
            // The chosen settings are saved before being copied into this list's fields.
            model.SaveSortData();
            attributePassList = model.ElementPassList;
            skillPassList = model.SkillPassList;
            abilityPassList = model.AbilityPassList;
            trapPassList = model.TrapPassList;
            selectedColumnType = model.SelectedColumnType;
            selectedSortType = model.SelectedSortType;
            // Rebuilds the list before the sort button title is updated to match.
            remakeUnitIconList();
            unitSortButtonView.OnChengeButtonTitle(model);
        }

        public void ShowSelectionUnit()
        {
            // isShow is set once MakeList has built the list, so toggle changes before that are
            // ignored.
            if (!isShow)
            {
                return;
            }

            // The toggle's state is read inside execSelectionFilter during the rebuild.
            SingletonMonoBehaviour<SoundManager>.Instance.Play(Sound.Main.Se_Ui_Select);

            remakeUnitIconList();
        }

        /// <summary>
        /// ユニットのアイコンを作り直す.
        /// </summary>
        private void remakeUnitIconList()
        {
            // Restores the full set from cacheList before any filter, so turning filters off
            // brings units back.
            unitIconButtonModelList.Clear();
            UnitLogic.createCacheList(unitIconButtonModelList, cacheList);
            // Applies any textures present in iconTexture to the restored models.
            setUnitIconSprite();
            scrolLoop.ResetScroll();
            // Attribute, skill and ability filters and the sort run first, then the selection
            // toggle, then deck members go to the front so they stay first under any sort.
            execSortAndFilter();
            execSelectionFilter();
            unitIconButtonModelList = GetSortUnitModelList(unitIconButtonModelList);
            // The scroll loop is rebuilt for the new list before the cells are filled.
            scrollLoopLogic.Initialize(objListPrefab, scrolLoop, unitIconButtonModelList);
            makeUnitIconList();
        }

        private void execSortAndFilter()
        {
            // With no attribute passes, the list keeps cache order and the skill, ability and sort
            // steps are skipped.
            if (attributePassList.Count == 0)
            {
                return;
            }

            IEnumerable<UnitIconButtonModel> modelList = unitIconButtonModelList;

            // Each step takes the previous step's sequence, so the filters combine and the sort
            // applies to what is left.
            modelList = UnitSortUtility.filterAttributeType(modelList, attributePassList);
            modelList = UnitSortUtility.filterSkillType(modelList, skillPassList);
            modelList = UnitSortUtility.filterAbilityType(modelList, abilityPassList, trapPassList);
            modelList = UnitSortUtility.sortColumnType(modelList, selectedColumnType, selectedSortType);

            // ToList runs the filter chain and gives a new list for the field.
            unitIconButtonModelList = modelList.ToList();
        }

        private void execSelectionFilter()
        {
            if (toggleSelection.isOn)
            {
                // Walks backward so RemoveAt does not shift the items still to be checked.
                for (int index = unitIconButtonModelList.Count - 1; index >= 0; index--)
                {
                    if (!mstCashModelList.UnitSelectionData.ContainsKey(unitIconButtonModelList[index].UserUnitData.userUnitDataId))
                    {
                        unitIconButtonModelList.RemoveAt(index);
                    }
                }
            }
        }

        /// <summary>
        /// パーティ編成情報が変更された場合はリセット
        /// </summary>
        private void resetData()
        {
            // Working IDs are not reset here; MakeList sets them from the stored IDs right after
            // reading records.
            isShow = false;
            isUnitDetail = false;
            mainUserUnitDataId = 0L;
            subUserUnitDataId1 = 0L;
            subUserUnitDataId2 = 0L;
            unitIconButtonModelList.Clear();
            selectDeckUnitList.Clear();
            // New empty lists mean no filters until SortFilter applies the saved settings.
            attributePassList = new List<int>();
            skillPassList = new List<int>();
            abilityPassList = new List<int>();
            trapPassList = new List<int>();
            selectedColumnType = SortColumnTypeForUnit.None;
            selectedSortType = SortType.None;
            toggleSelection.isOn = false;
        }

        /// <summary>
        /// ソートリセットボタンをタップしたときの処理.
        /// </summary>
        public void OnClickResetSort()
        {
            SingletonMonoBehaviour<SoundManager>.Instance.Play(Sound.Main.Se_Ui_Select);

            // Resets only the menu settings; the shown list changes only when SortFilter is called
            // with them.
            unitSortMenuModel.Reset();
        }

        /// <summary>
        /// ユニット編成画面へ戻る.
        /// </summary>
        public void OnClickBackPage()
        {
            SingletonMonoBehaviour<SoundManager>.Instance.Play(Sound.Main.Se_Ui_Close);
            // Goes back without saving; working changes are dropped and the same parameters are
            // passed on.
            SingletonGameObjectComponent<PageSwitcher>.Instance.SwitchPage("UnitPartyEditPage", this.parameters);
        }
    }
}
