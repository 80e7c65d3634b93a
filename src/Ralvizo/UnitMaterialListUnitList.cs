/*
 * Shows the units a player can feed into a base unit as merge material, lets them pick up to ten,
 * and previews the resulting level, exp gain and gold cost. OnEnable loads master caches and the
 * base unit, builds candidate models newest first, keeps an unfiltered copy in cacheList, and
 * hands a filtered, sorted list to a looping scroll view; icon textures then load in a coroutine.
 * Picks are held as user unit ids in UnitPageManager.materialUnit, which cell building, toggling
 * and the exp and gold previews all read. Deck and favorite units are grayed out and only show a
 * caution when tapped, and a long-tap opens a detail popup whose closing may rebuild the list.
 */
using Lorroren;
using Lorroren.Common;
using Lorroren.ResourceManager;
using uTools;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Ralvizo {
/// <summary>
/// OnEnable must run before any click or scroll callback, because it sets userUnitDataRecord,
/// unitMstRecord and the deck id lists that those handlers read.
/// </summary>
public class UnitMaterialListUnitList : RalvizoSingletonMonoBehaviour<UnitMaterialListUnitList> {
  public UnitMaterialUnitStatus unitStatus;
  public UnitMaterialUnitGold unitMaterialUnitGold;
  public GameObject UnitListPrefab;
  public GameObject UnitIconPrefab;
  public GameObject ListGeneratePoint;
  public Button okButton;
  public uTweenScale tweenScale;
  [SerializeField]
  private Text txtCaution;

  [SerializeField]
  private ListScrollViewLoop scrolLoop;

  /// <summary>
  /// Exp granted per material unit, looked up by the material's gainType and then its rarity; a
  /// missing pair throws on lookup.
  /// </summary>
  private Dictionary<int, Dictionary<int, MergeUnitExpMstRecord>> mergeUnitExpMst;

  private UserUnitDataRecord userUnitDataRecord;

  private UnitMstRecord unitMstRecord;

  /// <summary>
  /// The list currently shown; sort and filter steps replace this reference, so keep no other
  /// reference to it.
  /// </summary>
  public List<UnitIconButtonModel> myMeterialUnitModelList = new List<UnitIconButtonModel>();

  /// <summary>
  /// User unit ids in the player's main decks, filled in OnEnable and used only for Contains
  /// checks.
  /// </summary>
  private List<long> unitDeckMainDataList;

  private List<long> unitDeckSubDataList;

  public UnitMstCashModel mstCashModelList = new UnitMstCashModel();

  [SerializeField]
  private UnitSortMenuModel unitSortMenuModel;

  [SerializeField]
  private UnitSortButtonView unitSortButtonView;

  [SerializeField]
  private GameObject toggleSelection;

  public UnitDeckMainDataAccess unitDeckMainDataAccess = new UnitDeckMainDataAccess();

  public UnitDeckSubDataAccess unitDeckSubDataAccess = new UnitDeckSubDataAccess();

  private UserUnitDataAccess userUnitDataAccess = new UserUnitDataAccess();

  private MergeUnitExpMstAccess mergeUnitExpAccess = new MergeUnitExpMstAccess();

  private UnitMergeLogic unitMergeLogic = new UnitMergeLogic();

  private ScrollLoopLogic<UnitIconButtonModel> scrollLoopLogic = new ScrollLoopLogic<UnitIconButtonModel>();

  /// <summary>
  /// Full unfiltered candidate list; remakeUnitIconList restores the shown list from it, so filters
  /// never lose units for good.
  /// </summary>
  private List<UnitIconButtonModel> cacheList = new List<UnitIconButtonModel>();

  private List<int> attributePassList;

  private List<int> skillPassList;

  private List<int> abilityPassList;

  private List<int> trapPassList;

  private SortColumnTypeForUnit selectedColumnType;

  private SortType selectedSortType;

  /// <summary>
  /// Stays false until the first remakeUnitIconList, so ShowSelectionUnit does nothing before the
  /// list has been built once.
  /// </summary>
  private bool isShow;

  /// <summary>
  /// True from a long-tap until the detail popup closes; SelectUnit and OnClickDecision do nothing
  /// meanwhile.
  /// </summary>
  private bool isUnitDetail;

  private UnitIconButtonView showDetailUnit;

  private GameObject detailIcon;

  public UnitMaterialUnitListView unitMaterialUnitListView;

  /// <summary>
  /// Texture cache keyed by full icon path; this class only reads and adds to it, so it must be
  /// assigned before OnEnable runs.
  /// </summary>
  public IDictionary<string, Texture2D> IconTexture;

  public GameObject PopUpUnitUpdate;

  private void Start() {

  }

  private void OnEnable() {
    // Runs first so flags, filter lists and leftover cells from a previous opening are cleared
    // before anything is rebuilt.
    ResetData();
    unitSortMenuModel.Reset();
    unitSortMenuModel.ResetTabButton();
    unitSortButtonView.Reset();
    // A fresh master cache is built on every opening, so favorite and selection marks reflect the
    // current data.
    mstCashModelList = getUnitCash();
    unitMaterialUnitListView = gameObject.GetComponent<UnitMaterialUnitListView>();
    mergeUnitExpMst = mergeUnitExpAccess.GetListData();
    // The base unit is the one chosen on UnitPageManager; a missing master id throws on the
    // dictionary lookup below.
    userUnitDataRecord = userUnitDataAccess.GetUserUnitData(RalvizoSingletonMonoBehaviour<UnitPageManager>.Instance.baseUnitId);
    unitMstRecord = mstCashModelList.UnitMstAll[userUnitDataRecord.unitMstId];
    unitDeckMainDataList = unitDeckMainDataAccess.GetUnitDeckMainDataByUserId().Select(s => s.userUnitDataId).ToList();
    unitDeckSubDataList = unitDeckSubDataAccess.GetUnitDeckSubDataByUserId().Select(s => s.userUnitDataId).ToList();

    // ResetData already cleared the list, so this fills it fresh, newest created first.
    myMeterialUnitModelList = getMyMaterialUnitModelList(myMeterialUnitModelList);
    myMeterialUnitModelList = execSortUnitDeckAndLock(myMeterialUnitModelList);
    UnitLogic.SetAbilityDataUnitModel(myMeterialUnitModelList);
    cacheList.Clear();
    // The cache is taken after the deck/lock partition, so it holds every candidate in that order.
    UnitLogic.createCacheList(cacheList, myMeterialUnitModelList);
    setSelectUnitFromId(myMeterialUnitModelList);

    scrollLoopLogic.Initialize(UnitListPrefab, scrolLoop, myMeterialUnitModelList);
    scrollLoopLogic.OnScrollUp = OnScrollUp;
    scrollLoopLogic.OnScrollDown = OnScrollDown;
    // Before any pick, only the base unit's own exp is shown; SortFilter below recalculates with
    // picks included.
    UpdateUnitStatus(userUnitDataRecord.unitLevelExp);
    checkActiveOkButton();
    unitMaterialUnitListView.SetActiveNoDataTile(myMeterialUnitModelList.Count);
    UpdateGoldText();
    // With no candidates, sorting and icon loading are skipped and the view shows its no-data tile
    // instead.
    if (myMeterialUnitModelList.Count >= 1) {
      unitSortMenuModel.LoadSortData();
      unitSortMenuModel = unitSortMenuModel.GetFlushData();
      unitSortButtonView.OnChengeButtonTitle(unitSortMenuModel);
      SortFilter(unitSortMenuModel);
      //　データ生成後に非同期でデータを取得するための処理
      //　非同期でテクスチャは取れてくるけど、取れてくるスピードはプレイヤーの所持数に比例
      //　ここで、非同期でコンポーネントを入手する時に、既に変更後のリストに更新しておかないと
      //　指定したindex番目のコンポーネントを入手してしまい、バグってしまうので予め、更新しておく
      StartCoroutine("GenerateViewSync", new List<UnitIconButtonModel>(myMeterialUnitModelList));
    }
  }



  /// <summary>
  /// Loads each icon one at a time and assigns its sprite to the model. Paths already in
  /// IconTexture are not loaded again, so a texture is loaded at most once across openings of the screen.
  /// </summary>
  private IEnumerator GenerateViewSync(List<UnitIconButtonModel> unitIconModelList) {
    var iconPath = new List<string>();
    foreach (var unitIconModel in unitIconModelList) {
      // The path is the shared icon folder plus the master image name and ".png", the same key
      // setUnitIconSprite uses.
      var path = RalvizoSingletonMonoBehaviour<ViewElementEintity>.Instance.strUnitIconImagePath +
                 unitIconModel.UnitMst.image + ".png";
      if (IconTexture.ContainsKey(path)) {
        var cachedTexture = IconTexture[path];
        unitIconModel.unitIconSprite = Sprite.Create(
          cachedTexture, new Rect(0, 0, cachedTexture.width, cachedTexture.height), Vector2.zero
        );
        continue;
      }
      iconPath.Add(path);
      using (var loader = new TextureLoader()) {
        yield return loader.LoadResource(path);
        // A failed load leaves the model without a sprite; it is tried again only on a later
        // opening.
        if (loader.Results != null) {
          // The key is checked again because the dictionary may gain this path while the load is
          // yielding, and Add throws on a duplicate key.
          if (!IconTexture.ContainsKey(path)) {
            IconTexture.Add(path, loader.Results);
          }

          var texture = IconTexture[path];
          unitIconModel.unitIconSprite = Sprite.Create(
            texture, new Rect(0, 0, texture.width, texture.height), Vector2.zero
          );
        }
      }
    }
  }

  /// <summary>
  /// Applies only textures already in the cache; models whose texture has not finished loading keep
  /// whatever sprite they have.
  /// </summary>
  private void setUnitIconSprite() {
    for (int i = 0; i < myMeterialUnitModelList.Count; i++) {
      if (IconTexture.ContainsKey(RalvizoSingletonMonoBehaviour<ViewElementEintity>.Instance.strUnitIconImagePath + myMeterialUnitModelList[i].UnitMst.image + ".png")) {
        Texture2D texture = IconTexture[RalvizoSingletonMonoBehaviour<ViewElementEintity>.Instance.strUnitIconImagePath + myMeterialUnitModelList[i].UnitMst.image + ".png"];
        myMeterialUnitModelList[i].unitIconSprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), Vector2.zero);
      }
    }
  }

  private void makeUnitIconList() {
    int quo = 0;
    // The grid's constraint count gives the number of columns, used to turn a flat index into a
    // row.
    int column = ListGeneratePoint.GetComponent<GridLayoutGroup>().constraintCount;
    var scrollObj = scrolLoop.GetObjList();

    // Fills only as many cells as the pool holds, so a long list does not need one object per
    // unit.
    for (int i = 0, e = scrollObj.Count, f = myMeterialUnitModelList.Count; i < e && i < f; i++) {
      scrollObj[i].SetActive(true);
      // With 5 columns, index 7 gives 7 / 5 = row 1.
      int rowNum = quo / column;
      CreateUnitCell(myMeterialUnitModelList[i], scrollObj[i], rowNum);
      quo++;
    }
  }

  /// <summary>
  /// Recycled cells from scrolling are always given row 0.
  /// </summary>
  public void OnScrollUp(GameObject obj, UnitIconButtonModel model) {
    CreateUnitCell(model, obj, 0);
  }

  public void OnScrollDown(GameObject obj, UnitIconButtonModel model) {
    CreateUnitCell(model, obj, 0);
  }

  /// <summary>
  /// Cells are pooled and reused, so every visual state is set on each call rather than only when
  /// it changes.
  /// </summary>
  public void CreateUnitCell(UnitIconButtonModel unitIconButtonModel, GameObject unitIconObj, int iNum) {
    UnitIconButtonView unitCellView = unitIconObj.GetComponent<UnitIconButtonView>();
    unitCellView.SetUI(unitIconButtonModel, iNum);
    unitCellView.StartTween(false);
    unitCellView.OnLongTapStart = ShowUnitDetail;

    UnitFavoriteDataRecord unitFavoriteDataRecord;
    UnitSelectionDataRecord unitSelectionDataRecord;

    // Favorite and selection marks come from the cache's dictionaries keyed by user unit id.
    unitCellView.unitIcon.SetActiveFavo(mstCashModelList.UnitFavoriteData.TryGetValue(unitCellView.unitIconButtonModel.UserUnitData.userUnitDataId, out unitFavoriteDataRecord));
    unitCellView.unitIcon.SetActiveSelection(mstCashModelList.UnitSelectionData.TryGetValue(unitCellView.unitIconButtonModel.UserUnitData.userUnitDataId, out unitSelectionDataRecord));

    unitCellView.unitIcon.SetStatusValue(UnitLogic.GetUnitIconStatus(unitIconButtonModel, selectedColumnType));
    unitCellView.unitIcon.SetUnitStatus(selectedColumnType, UnitLogic.CheckUnitMaxLevel(unitIconButtonModel.UserUnitData.unitLevel, unitIconButtonModel.UnitMst));
    updateSkillUpIcon(unitCellView);

    // Deck membership is checked before the favorite lock, so a unit that is both shows the deck
    // caution.
    if (checkSetUnitDeck(unitIconButtonModel)) {
      unitCellView.SetActiveBadge(false, string.Empty);
      unitCellView.SetGrayOut(true);
      unitCellView.OnClickIcon = OnClickDeckCaution;
    } else if (!CheckUnitIconTap(unitIconButtonModel)) {
      unitCellView.SetActiveBadge(false, string.Empty);
      unitCellView.SetGrayOut(true);
      unitCellView.OnClickIcon = OnClickLockCaution;
    } else {
      unitCellView.OnClickIcon = SelectUnit;
      // The badge shows the 1-based pick order; the third unit picked shows "3" and is grayed out.
      int _index = RalvizoSingletonMonoBehaviour<UnitPageManager>.Instance.materialUnit.IndexOf(unitIconButtonModel.UserUnitData.userUnitDataId);
      if (_index != -1) {
        unitCellView.SetActiveBadge(true, (_index + 1).ToString());
        unitCellView.SetGrayOut(true);
        setUnitModel(unitIconButtonModel.UserUnitData.userUnitDataId);
      } else {
        unitCellView.SetActiveBadge(false, string.Empty);
        unitCellView.SetGrayOut(false);
      }
    }
  }

  /// <summary>
  /// Returns false when the unit is marked favorite, which this screen treats as locked.
  /// </summary>
  public bool CheckUnitIconTap(UnitIconButtonModel unitIconButtonModel) {
    bool clickableFlag = true;
    UnitFavoriteDataRecord unitFavoriteDataRecord;
    if (mstCashModelList.UnitFavoriteData.TryGetValue(unitIconButtonModel.UserUnitData.userUnitDataId, out unitFavoriteDataRecord)) {
      clickableFlag = false;
    }
    return clickableFlag;
  }

  /// <summary>
  /// True when the unit is in either the main or the sub deck list.
  /// </summary>
  private bool checkSetUnitDeck(UnitIconButtonModel unitIconButtonModel) {
    bool flag = false;
    // userunit id が main の deck
    if (unitDeckMainDataList.Contains(unitIconButtonModel.UserUnitData.userUnitDataId)) {
      flag = true;
    }
    // userunit id が sub の deck
    if (unitDeckSubDataList.Contains(unitIconButtonModel.UserUnitData.userUnitDataId)) {
      flag = true;
    }
    return flag;
  }

  /// <summary>
  /// Stores the pressed icon so OnPopupClose and UpdateUnitListView can act on the same unit after
  /// the popup closes.
  /// </summary>
  public void ShowUnitDetail(GameObject icon) {
    isUnitDetail = true;
    detailIcon = icon;
    UnitIconButtonView showDetailUnit = icon.GetComponent<UnitIconButtonView>();
    this.showDetailUnit = showDetailUnit;
    SingletonGameObjectComponent<UnitDetailGetResource>.Instance.StartLoadResource(showDetailUnit.unitIconButtonModel,
     UnitDetailDesplay.Current, UnitDetailLayoutType.Normal, OnSuccess);
  }

  /// <summary>
  /// Called once the detail resources are loaded; it registers the close callback before opening
  /// the popup.
  /// </summary>
  public void OnSuccess(UnitIconButtonModel res, UnitDetailDesplay desplay, UnitDetailLayoutType layoutType) {
    PopupUnitDetail.UnitDetailData data = UnitLogic.GetUnitDetailData(res, desplay, layoutType);
    RalvizoSingletonMonoBehaviour<PopupManager>.Instance.unitDetail.OnPopupClose = OnPopupClose;
    RalvizoSingletonMonoBehaviour<PopupManager>.Instance.OpenUnitDetail(data);
  }

  public void OnPopupClose(bool favorite, bool selection) {
    isUnitDetail = false;
    bool changeDisplayFlag = false;
    // The favorite flag is compared with the cache as it was before RefreshData, so a changed
    // favorite state is detected.
    if (mstCashModelList.UnitFavoriteData.ContainsKey(showDetailUnit.unitIconButtonModel.UserUnitData.userUnitDataId)) {
      if (!favorite) {
        changeDisplayFlag = true;
      }
    } else {
      if (favorite) {
        changeDisplayFlag = true;
      }
    }
    // The selection mark is applied directly to the open cell without a rebuild.
    showDetailUnit.unitIcon.SetActiveSelection(selection);
    mstCashModelList.RefreshData();

    if (changeDisplayFlag) {
      // Only a favorite change needs a rebuild, because it moves the unit between the locked and
      // selectable groups.
      RalvizoSingletonMonoBehaviour<PopupManager>.Instance.MakePopup(string.Empty, PopUpUnitUpdate, PopupManager.EnumTitle.Off, UpdateUnitListView);
    }
  }

  public void UpdateUnitListView() {
    int _index = RalvizoSingletonMonoBehaviour<UnitPageManager>.Instance.materialUnit.IndexOf(showDetailUnit.unitIconButtonModel.UserUnitData.userUnitDataId);
    if (_index != -1) {
      // A picked unit that was opened in detail is toggled off, since SelectUnit removes ids it
      // finds; isUnitDetail is already false here.
      SelectUnit(detailIcon);
    }
    // The candidates are reloaded from data access rather than the cache, so the new favorite
    // state is used.
    myMeterialUnitModelList.Clear();
    myMeterialUnitModelList = getMyMaterialUnitModelList(myMeterialUnitModelList);
    cacheList.Clear();
    UnitLogic.createCacheList(cacheList, myMeterialUnitModelList);
    remakeUnitIconList();

  }

  /// <summary>
  /// Appends to the given list without clearing it, so callers clear it first; units with no master
  /// record are skipped.
  /// </summary>
  private List<UnitIconButtonModel> getMyMaterialUnitModelList(List<UnitIconButtonModel> tempOriginalUnitModelList) {
    List<UserUnitDataRecord> myUnitList = userUnitDataAccess.GetMaterialUnit(RalvizoSingletonMonoBehaviour<UnitPageManager>.Instance.baseUnitId);

    foreach (UserUnitDataRecord item in myUnitList.OrderByDescending(o => o.createdTime)) {
      UnitIconButtonModel myUnitModel = new UnitIconButtonModel();
      myUnitModel.Initialize(item, mstCashModelList);
      if (myUnitModel.UnitMst == null) {
        continue;
      } else {
        tempOriginalUnitModelList.Add(myUnitModel);
      }
    }
    return tempOriginalUnitModelList;
  }

  /// <summary>
  /// Keeps the input order within each group. For [A in deck, B favorite, C free] it returns [C, B,
  /// A].
  /// </summary>
  public List<UnitIconButtonModel> execSortUnitDeckAndLock(List<UnitIconButtonModel> tempOriginalUnitModelList) {
    List<UnitIconButtonModel> unitDeckList = new List<UnitIconButtonModel>();
    List<UnitIconButtonModel> lockUnitList = new List<UnitIconButtonModel>();
    List<UnitIconButtonModel> tempUnitList = new List<UnitIconButtonModel>();

    foreach (var unitIconButtonModel in tempOriginalUnitModelList) {
      if (checkSetUnitDeck(unitIconButtonModel)) {
        unitDeckList.Add(unitIconButtonModel);
      } else if (!CheckUnitIconTap(unitIconButtonModel)) {
        lockUnitList.Add(unitIconButtonModel);
      } else {
        tempUnitList.Add(unitIconButtonModel);
      }
    }
    foreach (var unitIconButtonModel in lockUnitList) {
      tempUnitList.Add(unitIconButtonModel);
    }
    foreach (var unitIconButtonModel in unitDeckList) {
      tempUnitList.Add(unitIconButtonModel);
    }
    return tempUnitList;
  }

  public void OnClickDeckCaution(GameObject obj) {
    txtCaution.text = Lorroren.Localize.T.Get().GetString("パーティーに編成されているため\n選択できません");
    tweenScale.gameObject.SetActive(true);
    // A listener is added on each tap; CallbackCaution removes them all when the tween finishes.
    tweenScale.onFinished.AddListener(CallbackCaution);
    tweenScale.ResetBegin();
    tweenScale.Play(PlayDirection.Forward);
  }

  public void OnClickLockCaution(GameObject obj) {
    txtCaution.text = Lorroren.Localize.T.Get().GetString("ロックされているため\n選択できません");
    tweenScale.gameObject.SetActive(true);
    tweenScale.onFinished.AddListener(CallbackCaution);
    tweenScale.ResetBegin();
    tweenScale.Play(PlayDirection.Forward);
  }

  /// <summary>
  /// Hides the caution and rewinds the tween so the next tap starts from the beginning.
  /// </summary>
  private void CallbackCaution() {
    tweenScale.onFinished.RemoveAllListeners();
    tweenScale.ResetBegin();
    tweenScale.gameObject.SetActive(false);
  }

  /// <summary>
  /// Toggles a unit in or out of the picks and refreshes badges, button state, gold and exp.
  /// </summary>
  public void SelectUnit(GameObject obj) {
    if (isUnitDetail) {
      return;
    }

    bool didExist = false;
    UnitIconButtonView iconButton = obj.GetComponent<UnitIconButtonView>();
    // The loop runs backwards because it removes from materialUnit while iterating.
    for (int i = RalvizoSingletonMonoBehaviour<UnitPageManager>.Instance.materialUnit.Count - 1; i >= 0; i--) {
      if (RalvizoSingletonMonoBehaviour<UnitPageManager>.Instance.materialUnit[i] == iconButton.unitIconButtonModel.UserUnitData.userUnitDataId) {
        iconButton.SetActiveBadge(false, string.Empty);
        iconButton.SetGrayOut(false);
        RalvizoSingletonMonoBehaviour<UnitPageManager>.Instance.materialUnit.Remove(iconButton.unitIconButtonModel.UserUnitData.userUnitDataId);
        didExist = true;
      }
    }

    // A new unit is added only when it was not just removed and fewer than ten are picked; with
    // ten picked, tapping an unpicked unit changes nothing.
    if (!didExist && 10 > RalvizoSingletonMonoBehaviour<UnitPageManager>.Instance.materialUnit.Count()) {
      setUnitModel(iconButton.unitIconButtonModel.UserUnitData.userUnitDataId);
    }
    // Badges are renumbered on every visible cell, because removing a pick shifts the order of
    // later ones.
    var scrollObj = scrolLoop.GetObjList();
    for (int i = 0, e = scrollObj.Count, f = myMeterialUnitModelList.Count; i < e && i < f; i++) {
      UnitIconButtonView scrollView = scrollObj[i].GetComponent<UnitIconButtonView>();
      int _index = RalvizoSingletonMonoBehaviour<UnitPageManager>.Instance.materialUnit.IndexOf(scrollView.unitIconButtonModel.UserUnitData.userUnitDataId);
      if (_index != -1) {
        scrollView.SetActiveBadge(true, (_index + 1).ToString());
        scrollView.SetGrayOut(true);
      }
    }
    checkActiveOkButton();
    UpdateGoldText();
    // The preview exp is the base unit's own exp plus the exp of all current picks.
    UpdateUnitStatus(userUnitDataRecord.unitLevelExp + getAddUnitExp());
  }

  /// <summary>
  /// Clears per-opening state; picks in materialUnit are kept and matched again in OnEnable.
  /// </summary>
  private void ResetData() {
    isShow = false;
    isUnitDetail = false;
    myMeterialUnitModelList.Clear();
    attributePassList = new List<int>();
    skillPassList = new List<int>();
    abilityPassList = new List<int>();
    trapPassList = new List<int>();
    selectedColumnType = SortColumnTypeForUnit.None;
    selectedSortType = SortType.None;
    tweenScale.gameObject.SetActive(false);
    unitSortMenuModel.Reset();
    unitSortMenuModel.ResetTabButton();
    var toggle = toggleSelection.GetComponent<Toggle>();
    toggle.isOn = false;
    // The index loop works because Destroy takes effect at the end of the frame, so childCount and
    // indices do not shift during it.
    for (int i = 0, e = ListGeneratePoint.transform.childCount; i < e; i++) {
      Destroy(ListGeneratePoint.transform.GetChild(i).gameObject);
    }
  }

  /// <summary>
  /// Clears every pick and returns the visible cells and previews to the base unit alone.
  /// </summary>
  public void OnClickReset() {
    var scrollObj = scrolLoop.GetObjList();
    for (int i = 0, e = scrollObj.Count, f = myMeterialUnitModelList.Count; i < e && i < f; i++) {
      UnitIconButtonView unitIcon = scrollObj[i].GetComponent<UnitIconButtonView>();
      unitIcon.SetActiveBadge(false, string.Empty);
      unitIcon.SetGrayOut(false);
    }
    RalvizoSingletonMonoBehaviour<UnitPageManager>.Instance.materialUnit.Clear();
    UpdateGoldText();
    UpdateUnitStatus(userUnitDataRecord.unitLevelExp);
  }

  /// <summary>
  /// Leaves for the merge page only with at least one pick and no detail popup open; the picks stay
  /// on UnitPageManager.
  /// </summary>
  public void OnClickDecision() {
    if (RalvizoSingletonMonoBehaviour<UnitPageManager>.Instance.materialUnit.Count == 0) {
      return;
    }

    if (isUnitDetail) {
      return;
    }

    SingletonMonoBehaviour<SoundManager>.Instance.Play(Sound.Main.Se_Ui_Select);
    SingletonGameObjectComponent<PageSwitcher>.Instance.SwitchPage("UnitMergePage", null);
  }

  /// <summary>
  /// The gold cost depends on the base unit's level and the number of picks.
  /// </summary>
  public void UpdateGoldText() {
    UserDataAccess ua = new UserDataAccess();
    UserDataRecord ud = ua.GetUserData();

    unitMaterialUnitGold.SetUI(ud.gold
      , unitMergeLogic.GetUseGoldByUnit(userUnitDataRecord.unitLevel, RalvizoSingletonMonoBehaviour<UnitPageManager>.Instance.materialUnit.Count).ToString());
  }

  /// <summary>
  /// The exp argument only sets the previewed level; the exp gain shown is summed again from the
  /// picks.
  /// </summary>
  private void UpdateUnitStatus(int exp) {
    UserDataAccess ua = new UserDataAccess();
    UserDataRecord ud = ua.GetUserData();

    // ユニットEXP、レベル
    UnitLogic.UnitExpData unitExpData = UnitLogic.GetUnitExpData(userUnitDataRecord, exp);
    int addExp = 0;
    foreach (var unitId in RalvizoSingletonMonoBehaviour<UnitPageManager>.Instance.materialUnit) {
      UserUnitDataRecord userUnitData = userUnitDataAccess.GetUserUnitData(unitId);
      UnitMstRecord unitMst = mstCashModelList.UnitMstAll[userUnitData.unitMstId];
      // Gain is looked up by the material's gainType and rarity; a missing pair throws
      // KeyNotFoundException.
      MergeUnitExpMstRecord mergeUnitExp = mergeUnitExpMst[unitMst.gainType][unitMst.rarity];
      float attrBonus = 1f;
      // A material with the same element as the base unit has its exp multiplied by
      // UnitLogic.AttributeFactor before flooring.
      if (unitMst.element == unitMstRecord.element) {
        attrBonus = UnitLogic.AttributeFactor;
      }
      addExp += Mathf.FloorToInt(mergeUnitExp.exp * attrBonus);
    }
    // The unit count shown is the size of the filtered list, next to the player's maximum unit
    // count.
    unitStatus.SetUI(userUnitDataRecord.unitLevel.ToString()
      , unitExpData.level.ToString()
      , myMeterialUnitModelList.Count.ToString()
      , ud.maxUnit.ToString()
      , addExp.ToString()
      , unitMstRecord.maxLevel);
  }

  private UnitMstCashModel getUnitCash() {
    UnitMstCashModel model = new UnitMstCashModel();
    model.getMstData();
    return model;
  }

  /// <summary>
  /// The OK button is enabled only while at least one unit is picked.
  /// </summary>
  private void checkActiveOkButton() {
    if (RalvizoSingletonMonoBehaviour<UnitPageManager>.Instance.materialUnit.Count == 0) {
      okButton.interactable = false;
    } else {
      okButton.interactable = true;
    }
  }

  /// <summary>
  /// True when the given skill id matches the skill of the base unit.
  /// </summary>
  private bool checkSkillUpUnit(int skillId) {
    return mstCashModelList.UnitSKillMstAll[unitMstRecord.unitSkillMstId].skillId == skillId;
  }

  /// <summary>
  /// Reads each pick's record through data access, unlike getAddUnitExp, which uses cacheList. A
  /// material worth 100 exp with another element adds exactly 100.
  /// </summary>
  private int getAllExpSelectUnit() {
    int allExp = 0;
    foreach (var unitId in RalvizoSingletonMonoBehaviour<UnitPageManager>.Instance.materialUnit) {
      UserUnitDataRecord userUnitData = userUnitDataAccess.GetUserUnitData(unitId);
      UnitMstRecord unitMst = mstCashModelList.UnitMstAll[userUnitData.unitMstId];
      MergeUnitExpMstRecord mergeUnitExp = mergeUnitExpMst[unitMst.gainType][unitMst.rarity];
      if (unitMstRecord.element == mstCashModelList.UnitMstAll[userUnitData.unitMstId].element) {
        allExp += Mathf.FloorToInt(mergeUnitExp.exp * UnitLogic.AttributeFactor);
      } else {
        allExp += mergeUnitExp.exp;
      }
    }
    return allExp;
  }

  /// <summary>
  /// Saves the chosen settings, copies them into the fields that remakeUnitIconList reads, then
  /// rebuilds.
  /// </summary>
  public void SortFilter(UnitSortMenuModel model) {
    model.SaveSortData();
    attributePassList = model.ElementPassList;
    skillPassList = model.SkillPassList;
    abilityPassList = model.AbilityPassList;
    trapPassList = model.TrapPassList;
    selectedColumnType = model.SelectedColumnType;
    selectedSortType = model.SelectedSortType;
    remakeUnitIconList();
    unitSortButtonView.OnChengeButtonTitle(model);
  }

  /// <summary>
  /// Rebuilds so the selection toggle's new state is applied.
  /// </summary>
  public void ShowSelectionUnit() {
    if (!isShow) {
      return;
    }

    SingletonMonoBehaviour<SoundManager>.Instance.Play(Sound.Main.Se_Ui_Select);
    remakeUnitIconList();
  }

  /// <summary>
  /// Order matters: restore from cache, apply sprites, filter and sort, apply the selection filter,
  /// and partition last, so deck and locked units end up at the bottom whatever the sort.
  /// </summary>
  private void remakeUnitIconList() {
    myMeterialUnitModelList.Clear();
    UnitLogic.createCacheList(myMeterialUnitModelList, cacheList);
    setSelectUnitFromId(myMeterialUnitModelList);
    setUnitIconSprite();
    scrolLoop.ResetScroll();
    execSortAndFilter();
    execSelectionFilter();
    myMeterialUnitModelList = execSortUnitDeckAndLock(myMeterialUnitModelList);
    scrollLoopLogic.Initialize(UnitListPrefab, scrolLoop, myMeterialUnitModelList);
    makeUnitIconList();
    // isShow is set only after the first full rebuild.
    UpdateUnitStatus(userUnitDataRecord.unitLevelExp + getAllExpSelectUnit());
    isShow = true;
  }

  /// <summary>
  /// With no element chosen, the whole pipeline is skipped, sorting included, and the list keeps
  /// its cached order.
  /// </summary>
  private void execSortAndFilter() {
    // エレメントが一つもない場合
    if (attributePassList.Count == 0) {
      return;
    }

    // Each step takes and returns a sequence; ToList runs them all at the end.
    IEnumerable<UnitIconButtonModel> tmpList = myMeterialUnitModelList;
    tmpList = UnitSortUtility.filterAttributeType(tmpList, attributePassList);
    tmpList = UnitSortUtility.filterSkillType(tmpList, skillPassList);
    tmpList = UnitSortUtility.filterAbilityType(tmpList, abilityPassList, trapPassList);
    tmpList = UnitSortUtility.sortColumnType(tmpList, selectedColumnType, selectedSortType);
    myMeterialUnitModelList = tmpList.ToList();
  }

  private void execSelectionFilter() {
    var toggle = toggleSelection.GetComponent<Toggle>();
    if (toggle.isOn) {
      // Removes from the end so RemoveAt does not shift the indices not yet visited.
      for (int i = myMeterialUnitModelList.Count - 1; 0 <= i; i--) {
        if (!mstCashModelList.UnitSelectionData.ContainsKey(myMeterialUnitModelList[i].UserUnitData.userUnitDataId)) {
          myMeterialUnitModelList.RemoveAt(i);
        }
      }
    }
  }

  /// <summary>
  /// Adds an id only once; the ten-pick limit is checked in SelectUnit, not here.
  /// </summary>
  private void setUnitModel(long userUnitDataId) {
    if (!RalvizoSingletonMonoBehaviour<UnitPageManager>.Instance.materialUnit.Contains(userUnitDataId)) {
      RalvizoSingletonMonoBehaviour<UnitPageManager>.Instance.materialUnit.Add(userUnitDataId);
    }
  }

  private void setSelectUnitFromId(List<UnitIconButtonModel> tmpUnitIconButtonModelList) {
    foreach (var item in RalvizoSingletonMonoBehaviour<UnitPageManager>.Instance.materialUnit) {
      foreach (var item2 in tmpUnitIconButtonModelList) {
        if (item == item2.UserUnitData.userUnitDataId) {
          setUnitModel(item2.UserUnitData.userUnitDataId);
        }
      }
    }
  }

  /// <summary>
  /// Only resets the menu model; the list is not rebuilt until SortFilter is called.
  /// </summary>
  public void OnClickResetSort() {
    SingletonMonoBehaviour<SoundManager>.Instance.Play(Sound.Main.Se_Ui_Select);
    unitSortMenuModel.Reset();
  }

  /// <summary>
  /// Both skill marks are cleared first because the cell may be a reused one.
  /// </summary>
  private void updateSkillUpIcon(UnitIconButtonView unitCellView) {
    unitCellView.SetTextSkill(false);
    unitCellView.SetTextSkill2(false);
    // Same-skill materials get a mark: the second mark when they share the base unit's unique id,
    // the first otherwise.
    if (checkSkillUpUnit(mstCashModelList.UnitSKillMstAll[unitCellView.unitIconButtonModel.UnitMst.unitSkillMstId].skillId)) {
      if (unitMstRecord.unitUniqueId == mstCashModelList.UnitMstAll[unitCellView.unitIconButtonModel.UnitMst.unitMstId].unitUniqueId) {
        unitCellView.SetTextSkill2(true);
      } else {
        unitCellView.SetTextSkill(true);
      }
    }
  }

  /// <summary>
  /// Uses the cached models of all material units. ToDictionary throws on duplicate ids, and a picked id that is
  /// not in cacheList throws on lookup. Same-element units give 1.5 times exp, floored, as
  /// in UpdateUnitStatus.
  /// </summary>
  private int getAddUnitExp() {
    int allExp = 0;
    // Builds an id-to-model map once so each pick is a single lookup instead of a list scan.
    var cacheMap = cacheList.ToDictionary(m => m.UserUnitData.userUnitDataId);
    foreach (var unitId in RalvizoSingletonMonoBehaviour<UnitPageManager>.Instance.materialUnit) {
      UnitIconButtonModel unitMst = cacheMap[unitId];
      MergeUnitExpMstRecord mergeUnitExp = mergeUnitExpMst[unitMst.UnitMst.gainType][unitMst.UnitMst.rarity];
      if (unitMstRecord.element == unitMst.UnitMst.element) {
        allExp += Mathf.FloorToInt(mergeUnitExp.exp * UnitLogic.AttributeFactor);
      } else {
        allExp += mergeUnitExp.exp;
      }
    }
    return allExp;
  }

}
}
