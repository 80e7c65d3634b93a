/*
 * Runs the merge panel for a material item, a singleton reached through
 * RalvizoSingletonMonoBehaviour. Init loads the user, unit-skill and exp master data, builds the
 * item icon under objCover when UnitPageManager has a material selected, and fills in the count,
 * gold and exp texts. The use count iItemUseNum changes through the add and reduce buttons or the
 * slider. Each change writes the count to UnitPageManager.MaterialItemNum, updates the cost in
 * UnitMergeMaterialMoney, asks the controller to redraw the base status, and refreshes the exp
 * texts and the merge button. OnClickMerge checks gold and opens the caution popup; StartMerge
 * sends one merge request, and its callback starts the icon animation, whose end calls
 * EndMergeAnim.
 */
#define ENABLE_VALBETEC

using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Ralvizo
{
    /// <summary>
    /// UnitMergeMaterialItemPrefab.TweenEnd reaches this component through the singleton Instance
    /// to call EndMergeAnim.
    /// </summary>
    public class UnitMergeMaterialItem : RalvizoSingletonMonoBehaviour<UnitMergeMaterialItem>
    {
        /// <summary>
        /// MakeIcon instantiates this prefab under objCover and keeps it in objItemIcon.
        /// </summary>
        public GameObject objItemCoverPrefab;
        public GameObject objCover;

        public GameObject objItemEffectPrefab;
        /// <summary>
        /// Parent for the effect that EndMergeAnim spawns; Reset destroys its children.
        /// </summary>
        public GameObject objEffect;

        public GameObject objItemMaterialUse;

        /// <summary>
        /// Enabled by InitData and disabled by SetUIItem once an item icon is shown.
        /// </summary>
        public GameObject objTouchArea;

        public Text textItemUseNum;

        public Text textItemHaveNum;

        public Text textExpValue;

        public Text textSkillExpValue;

        public Text textExplanation;

        public Button buttonMerge;

        public Button buttonAdd;

        public Button buttonReduce;

        public Slider sliderNum;

        public UnitMergeBaseUnitStatus unitMergeBaseUnitStatus;

        /// <summary>
        /// Instantiated under objEffect each time EndMergeAnim runs.
        /// </summary>
        public GameObject objMaterialEffect;

        /// <summary>
        /// Record of the selected material, loaded in SetUIItem; its itemMstId keys the tasu,
        /// unit-exp and skill-exp lookups.
        /// </summary>
        private UserItemDataRecord userItemDataRecord;
        private UserItemDataAccess userItemDataAccess = new UserItemDataAccess();

        private UserDataAccess userDataAccess = new UserDataAccess();

        private UserUnitDataAccess userUnitDataAccess = new UserUnitDataAccess();

        private GameObject objItemIcon;

        // 使用するアイテムの個数
        public int iItemUseNum;

        // 最大アイテム個数
        public int iItemMaxnum;

        private UnitMergeDataItemRes unitMergeDataItemRes;

        private ItemMstAccess itemMstAccess = new ItemMstAccess();

        private UnitMergeGoldMstAccess unitMergeGoldMstAccess = new UnitMergeGoldMstAccess();

        /// <summary>
        /// Gold per item, taken from the merge-gold master row for the base unit's level; the total
        /// cost is itemGold × iItemUseNum, e.g. 300 × 4 = 1200.
        /// </summary>
        public int itemGold;

        /// <summary>
        /// Snapshot of the user's gold taken in SetUIItem; isEnoughGold compares against it, while
        /// OnClickMerge reads userDataRecord.gold instead.
        /// </summary>
        public int userHaveGold;

        /// <summary>
        /// Assigned in InitData only while the parent object is active; the add, reduce and slider
        /// handlers call UpdateUnitStatus on it.
        /// </summary>
        private UnitMergeController unitMergeController;

        private UnitMstAccess unitMstAccess = new UnitMstAccess();

        private MergeTasuMstAccess mergeTasuMstAccess = new MergeTasuMstAccess();

        private UnitSkillMstAccess unitSkillMstAccess = new UnitSkillMstAccess();

        // エンティティ用変数
        Dictionary<int, MergeUnitExpItemMstRecord> mergeUnitExpItemMstList;

        /// <summary>
        /// Skill-exp master rows keyed by item master id, read by SetSkillExpValue and by the
        /// same-skill check in checkTextExplanation.
        /// </summary>
        Dictionary<int, MergeSkillExpItemMstRecord> mergeSkillExpItemMstList;

        /// <summary>
        /// Unit skill master rows keyed by unit skill master id, used to find the base unit's
        /// skillId.
        /// </summary>
        Dictionary<int, UnitSkillMstRecord> unitSkillMstList;

        UserDataRecord userDataRecord;

        private UserUnitDataRecord userUnitDataRecord;

        private ItemMstRecord itemMstRecord;

        private UnitMstRecord unitMstRecord;

        /// <summary>
        /// Blocks a second StartMerge request; InitData and OnClickMerge clear it so a new
        /// confirmation can send again.
        /// </summary>
        private bool isMerge;

        /// <summary>
        /// Set to true in the merge response callback; Update reads it while Escape is held.
        /// </summary>
        public bool isMerging;

        /// <summary>
        /// Keyed by the full path strItemIconImagePath + img + ".png"; SetUIItem throws
        /// KeyNotFoundException if the key is absent.
        /// </summary>
        public IDictionary<string, Texture2D> iconTexture;

        /// <summary>
        /// Its inner UnitMergePopupMergeCaution receives the warning flags before PopupOpenCaution
        /// opens it.
        /// </summary>
        public PopupButton popupButtonMergeCaution;

        [SerializeField]
        public GameObject PopUpMergeCaution;

        /// <summary>
        /// Unity's Slider also raises onValueChanged when code assigns a different value, so
        /// SetUIItemNum's writes to sliderNum.value reach OnChangeSlider too.
        /// </summary>
        void Start()
        {
            sliderNum.onValueChanged.AddListener(OnChangeSlider);
        }

        void Update()
        {
            if (Input.GetKey(KeyCode.Escape))
            {
                if (isMerging)
                {
                    return;
                }
            }
        }

        /// <summary>
        /// The call order matters. InitData loads userDataRecord and the tables that SetUIItem
        /// uses. SetUIItem sets itemMstRecord, which the exp setters and checkTextExplanation read.
        /// SetActiveButton runs last because it reads the icon, max count and gold values that
        /// SetUIItem fills.
        /// </summary>
        public void Init(IDictionary<string, Texture2D> iconTexture, int useItemMaxCount)
        {
            this.iconTexture = iconTexture;
            this.InitData();
            this.MakeIcon();
            this.SetUIItem(useItemMaxCount);
            this.SetExpValue();
            this.SetSkillExpValue();
            checkTextExplanation();
            SetActiveButton();
        }

        /// <summary>
        /// Clears effects left by earlier EndMergeAnim calls.
        /// </summary>
        public void Reset()
        {
            destoryChild(objEffect);
        }

        /// <summary>
        /// Resets the panel before an item is loaded: the cost reads 0 against the user's gold, and
        /// clearMaterialItemText collapses the slider to 0..0.
        /// </summary>
        private void InitData()
        {
            userDataRecord = userDataAccess.GetUserData();

            unitSkillMstList = unitSkillMstAccess.GetAllDataKeyUnitSkillMstId();

            isMerge = false;

            MergeUnitExpItemMstAccess unitExpItemAccess = new MergeUnitExpItemMstAccess();
            mergeUnitExpItemMstList = unitExpItemAccess.GetAllDataKeyItemMstId();

            MergeSkillExpItemMstAccess skillExpItemAccess = new MergeSkillExpItemMstAccess();
            mergeSkillExpItemMstList = skillExpItemAccess.GetAllDataKeyitemMstId();

            // 金額書き換え
            RalvizoSingletonMonoBehaviour<UnitMergeMaterialMoney>.Instance.SetUIMoney(0.ToString(), userDataRecord.gold.ToString());

            objTouchArea.SetActive(true);

            // 各テキスト初期化

            clearMaterialItemText();

            // If the parent is inactive, unitMergeController keeps whatever value it already had.
            if (base.gameObject.transform.parent.gameObject.activeSelf)
            {
                this.unitMergeController = (UnitMergeController)Lorroren.Common.SingletonGameObjectComponent<PageSwitcher>.Instance.currentPageController;
            }
        }

        /// <summary>
        /// Disables all three buttons when there is no icon, no usable items, or not enough gold.
        /// For example, itemGold 500 and count 3 against 1200 gold gives 1500 &gt; 1200, so the
        /// buttons are disabled.
        /// </summary>
        private void SetActiveButton()
        {
            // 何かがおかしい時はタップ不能
            // 足りないゴールドがある時もタップ不能

            if (objItemIcon == null || iItemMaxnum == 0 || !isEnoughGold())
            {
                buttonMerge.interactable = false;
                buttonAdd.interactable = false;
                buttonReduce.interactable = false;
            }
            else
            {
                buttonMerge.interactable = true;
                buttonAdd.interactable = true;
                buttonReduce.interactable = true;
            }
        }

        /// <summary>
        /// Toggles only the merge button; add and reduce keep the state SetActiveButton gave them.
        /// </summary>
        private void checkMergeButton()
        {
            buttonMerge.interactable = isEnoughGold();
        }

        /// <summary>
        /// Cost against the gold snapshot: 200 × 5 = 1000 against 1000 held is still enough,
        /// because the test uses &lt;=.
        /// </summary>
        private bool isEnoughGold()
        {
            return itemGold * iItemUseNum <= userHaveGold;
        }

        /// <summary>
        /// Rebuilds the icon from scratch. A materialItemId of -1 means nothing is selected, which
        /// leaves objItemIcon null; SetUIItem and SetActiveButton treat that as no item.
        /// </summary>
        public void MakeIcon()
        {
            Destroy(objItemIcon);
            objItemIcon = null;

            // 一度削除
            foreach (Transform child in this.objCover.transform)
            {
                Destroy(child.gameObject);
            }

            if (RalvizoSingletonMonoBehaviour<UnitPageManager>.Instance.materialItemId == -1)
            {
                return;
            }

            // Item
            GameObject item = Instantiate(this.objItemCoverPrefab);
            item.name = "Item";

            Transform itemTransform = item.transform;
            // The icon is parented first, so the zero position and unit scale apply in objCover's
            // local space.
            itemTransform.SetParent(this.objCover.transform);
            if (itemTransform != null)
            {
                itemTransform.localPosition = Vector3.zero;
                itemTransform.localScale = Vector3.one;
            }

            this.objItemIcon = item;
        }

        /// <summary>
        /// Returns at once when MakeIcon built no icon. Otherwise it loads the item and base-unit
        /// records for UnitPageManager's ids and chooses the gold row by the base unit's level.
        /// </summary>
        public void SetUIItem(int useItemMaxCount)
        {
            if (objItemIcon == null)
            {
                return;
            }

            userItemDataRecord = userItemDataAccess.GetDataByUserItemId(RalvizoSingletonMonoBehaviour<UnitPageManager>.Instance.materialItemId);

            userUnitDataRecord = userUnitDataAccess.GetUserUnitData(RalvizoSingletonMonoBehaviour<UnitPageManager>.Instance.baseUnitId);

            itemMstRecord = itemMstAccess.GetDataByMstId(userItemDataRecord.itemMstId);

            unitMstRecord = unitMstAccess.GetDataByUnitMstId(userUnitDataRecord.unitMstId);
            UnitMergeGoldMstRecord unitMergeGoldMstRecord = unitMergeGoldMstAccess.GetDataByLevel(userUnitDataRecord.unitLevel);

            UnitMergeMaterialItemPrefab uiComponent = objItemIcon.GetComponent<UnitMergeMaterialItemPrefab>();

            Texture2D texture = iconTexture[RalvizoSingletonMonoBehaviour<ViewElementEintity>.Instance.strItemIconImagePath + itemMstRecord.img + ".png"];

            // The sprite covers the whole texture, and its pivot is at the bottom-left
            // (Vector2.zero).
            uiComponent.SetUI(itemMstRecord.rarity, itemMstRecord.element,
                              Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), Vector2.zero));

            // タッチエリア 無効化
            objTouchArea.SetActive(false);

            // アイテムの所有個数
            iItemMaxnum = useItemMaxCount;

            // 合成デフォルト値
            iItemUseNum = 1;

            // The per-item cost comes from the gold row chosen by the base unit's level.
            itemGold = unitMergeGoldMstRecord.itemGold;

            userHaveGold = userDataRecord.gold;

            // The count starts at 1; a max of 0 still collapses the slider to 0..0 through
            // SetUIItemNum.
            SetUIItemNum(iItemUseNum.ToString(), iItemMaxnum.ToString());
            RalvizoSingletonMonoBehaviour<UnitMergeMaterialMoney>.Instance.SetUIMoney((itemGold * iItemUseNum).ToString(), userHaveGold.ToString());

            // UnitPageManager keeps the chosen count for the merge request and the status preview.
            RalvizoSingletonMonoBehaviour<UnitPageManager>.Instance.MaterialItemNum = iItemUseNum;
        }

        /// <summary>
        /// Both strings are parsed with int.Parse, so they must be plain integers. With a nonzero
        /// have-count the slider runs 1..have; for example, use "3" and have "10" give the range
        /// 1..10 with the value at 3. A have-count of 0 pins min, value and max at 0.
        /// </summary>
        public void SetUIItemNum(string strUseNum, string strHaveNum)
        {
            textItemUseNum.text = strUseNum;
            textItemHaveNum.text = strHaveNum;

            if (int.Parse(strHaveNum) == 0)
            {
                sliderNum.minValue = 0;
                sliderNum.value = 0;
                sliderNum.maxValue = 0;
            }
            else
            {
                sliderNum.minValue = 1;
                sliderNum.maxValue = int.Parse(strHaveNum);
                sliderNum.value = int.Parse(strUseNum);
            }
        }

        /// <summary>
        /// Increments and clamps to iItemMaxnum: with a max of 5, a count of 5 stays at 5. With a
        /// max of 0 the count drops to 0, though SetActiveButton keeps the buttons disabled in that
        /// case.
        /// </summary>
        public void AddItemMaterialNum()
        {
            iItemUseNum++;

            if (iItemUseNum > iItemMaxnum)
            {
                iItemUseNum = iItemMaxnum;
            }

            SetUIItemNum(iItemUseNum.ToString(), iItemMaxnum.ToString());
            // Cost is recomputed from the clamped count, e.g. 3 × 400 = 1200.
            RalvizoSingletonMonoBehaviour<UnitMergeMaterialMoney>.Instance.SetUIMoney((this.iItemUseNum * this.itemGold).ToString(), this.userHaveGold.ToString());

            RalvizoSingletonMonoBehaviour<UnitPageManager>.Instance.MaterialItemNum = iItemUseNum;

            // ベースのステータスの表示書き換え
            unitMergeController.UpdateUnitStatus();

            // The exp texts scale with the new count.
            this.SetExpValue();

            this.SetSkillExpValue();

            // The merge button is enabled again only if the new total cost fits the gold snapshot.
            checkMergeButton();
        }

        /// <summary>
        /// Decrements with a floor of 1, so the count never goes below one through this button.
        /// </summary>
        public void ReduceItemMaterialNum()
        {
            iItemUseNum--;

            if (iItemUseNum < 1)
            {
                iItemUseNum = 1;
            }

            SetUIItemNum(iItemUseNum.ToString(), iItemMaxnum.ToString());
            RalvizoSingletonMonoBehaviour<UnitMergeMaterialMoney>.Instance.SetUIMoney((this.iItemUseNum * this.itemGold).ToString(), this.userHaveGold.ToString());

            RalvizoSingletonMonoBehaviour<UnitPageManager>.Instance.MaterialItemNum = iItemUseNum;

            // ベースのステータスの表示書き換え
            unitMergeController.UpdateUnitStatus();

            this.SetExpValue();

            this.SetSkillExpValue();

            checkMergeButton();
        }

        /// <summary>
        /// Floors the slider value to a count. The have-count comes from sliderNum.maxValue.
        /// SetUIItemNum writes back the same value, so the slider raises no further change event
        /// and the handler does not recurse.
        /// </summary>
        public void OnChangeSlider(float value)
        {
            iItemUseNum = Mathf.FloorToInt(value);

            SetUIItemNum(iItemUseNum.ToString(), sliderNum.maxValue.ToString());
            RalvizoSingletonMonoBehaviour<UnitMergeMaterialMoney>.Instance.SetUIMoney((iItemUseNum * itemGold).ToString(), userHaveGold.ToString());

            RalvizoSingletonMonoBehaviour<UnitPageManager>.Instance.MaterialItemNum = iItemUseNum;

            // ベースのステータスの表示書き換え
            unitMergeController.UpdateUnitStatus();

            this.SetExpValue();

            this.SetSkillExpValue();

            checkMergeButton();
        }

        /// <summary>
        /// Does nothing without an icon. If the gold loaded in InitData cannot cover itemGold ×
        /// count, an error popup is shown; otherwise the warning flags are computed and the caution
        /// popup opens.
        /// </summary>
        public void OnClickMerge()
        {
            if (objItemIcon == null)
            {
                return;
            }

            // ゴールドが足りてるか
            if (itemGold * iItemUseNum > userDataRecord.gold)
            {
                unitMergeController.ShowErrorPopup("エラー", "ゴールドが足りません", PopupError.EnumButtonPatern.OK, null, null);
            }
            else
            {
                // Clears the guard so that confirming the caution popup can call StartMerge again.
                this.isMerge = false;

                bool isLvMax, isSkillLvMax, isRare, isDefense, isPower, isAttack;

                isLvMax = isSkillLvMax = isRare = isDefense = isPower = isAttack = false;

                // Each flag starts false; CheckUnitMergeParameter sets only the flags that belong
                // to the item's category.
                CheckUnitMergeParameter(ref isLvMax, ref isSkillLvMax, ref isRare, ref isDefense, ref isPower, ref isAttack);

                // 警告を出す
                popupButtonMergeCaution.objPopupInner.GetComponent<UnitMergePopupMergeCaution>().SetUI(isLvMax, isSkillLvMax, false, isDefense, isPower, isAttack);

                // The popup opens two frames later, after the SetUI contents above have been
                // applied.
                this.StartCoroutine(PopupOpenCaution());

            }

        }

        // 合成アイテムの種別を見て特殊になる場合があるか否かを確認する
        public void CheckUnitMergeParameter(ref bool isLvMax, ref bool isSkillLvMax, ref bool isRare, ref bool isDefense, ref bool isPower, ref bool isAttack)
        {
            // Fetched for every category, though only the Tasu branch reads it.
            MergeTasuMstRecord _mergeTasuMstRecord = mergeTasuMstAccess.GetValueByItemMstId(userItemDataRecord.itemMstId);

            switch ((CategoryType)itemMstRecord.categoryType)
            {
                // For level items the warning depends only on whether the base unit is already at
                // its maximum level.
                case CategoryType.Power:
                    // レベルが99か
                    isLvMax = UnitLogic.CheckUnitMaxLevel(userUnitDataRecord, unitMstRecord);
                    break;
                // The projected value is the current bonus plus value × count. For example, with
                // an attack cap of 50, a current bonus of 40, a value of 3 and a count of 4, the
                // projection is 40 + 12 = 52 > 50, so isAttack becomes true.
                case CategoryType.Tasu:
                    // ステータス+値 にしたアイテム　の判定

                    // 付与されるステータスが、現在のステータス+付与値*個数　が　付与値上限を超える場合
                    switch ((MergeTasuStatus)_mergeTasuMstRecord.status)
                    {
                        case MergeTasuStatus.Atk:
                            isAttack = false;
                            if (unitMstRecord.additionalAttackMax < (userUnitDataRecord.additionalAttack + _mergeTasuMstRecord.value * iItemUseNum))
                            {
                                isAttack = true;
                            }
                            break;
                        case MergeTasuStatus.Def:
                            isDefense = false;
                            if (unitMstRecord.additionalDefenseMax < (userUnitDataRecord.additionalDefense + _mergeTasuMstRecord.value * iItemUseNum))
                            {
                                isDefense = true;
                            }
                            break;
                        case MergeTasuStatus.Pow:
                            isPower = false;
                            if (unitMstRecord.additionalPowerMax < (userUnitDataRecord.additionalPower + _mergeTasuMstRecord.value * iItemUseNum))
                            {
                                isPower = true;
                            }
                            break;
                        default:
                            break;
                    }
                    break;
                // For skill items the warning depends only on whether the unit's skill is already
                // at maximum level.
                case CategoryType.SpecialSkill:
                    // スキルのレベルが99か
                    isSkillLvMax = UnitLogic.CheckUnitMaxSkillLevel(userUnitDataRecord, unitMstRecord);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// The isMerge guard lets only one request through until it is cleared. The request goes
        /// through UnitPageManager.StartMergeItem, and the work continues in the callback.
        /// </summary>
        public void StartMerge()
        {
            if (this.isMerge == true)
            {
                return;
            }
            this.isMerge = true;


            // The response is stored before GoMerge, because EndMergeAnim later reads successNum
            // from it when the animation ends.
            Action<UnitMergeDataItemRes> finish = delegate (UnitMergeDataItemRes res
               )
            {
                this.isMerging = true;
                this.unitMergeDataItemRes = res;

                // 合成アチーブメントの回数を送る 0/2回
                UnitLogic.SetUnitMergeAchievement(res.mergeCount);

                // The header is reloaded from storage so that it shows the gold and other values
                // after the merge.
                RalvizoSingletonMonoBehaviour<HeaderManager>.Instance.SetHeaderDataFromStorage();

                this.GoMerge();

                // The caution popup stays open until the server response arrives.
                PopUpMergeCaution.GetComponent<PopupInner>().ClosePopup();

                //チュートリアル誘導エフェクト再生
                RalvizoSingletonMonoBehaviour<TutorialLeadView>.Instance.PlayTutorialLead();
            };
            RalvizoSingletonMonoBehaviour<UnitPageManager>.Instance.StartMergeItem(finish);
        }

        /// <summary>
        /// Plays the merge sound and starts the icon animation at index 0, so AnimStartDelay waits
        /// 0 seconds.
        /// </summary>
        public void GoMerge()
        {
            Lorroren.Common.SingletonMonoBehaviour<SoundManager>.Instance.Play(Sound.Main.Se_Eff_Merge_Roll);


            // アニメーション開始
            objItemIcon.GetComponent<UnitMergeMaterialItemPrefab>().TweenStart(0);
        }

        /// <summary>
        /// Reached from the icon's TweenEnd. It spawns the material effect, hands successNum to
        /// UnitMergeDirection, and destroys the icon. With objItemIcon now null, SetActiveButton
        /// disables all three buttons.
        /// </summary>
        public void EndMergeAnim()
        {
            GameObject item3 = UnityEngine.Object.Instantiate(this.objMaterialEffect);
            Transform itemTransform3 = item3.transform;
            itemTransform3.SetParent(this.objEffect.transform);
            itemTransform3.localPosition = UnityEngine.Vector3.zero;
            itemTransform3.localScale = UnityEngine.Vector3.one;
            RalvizoSingletonMonoBehaviour<UnitMergeDirection>.Instance.StartMerge(this.unitMergeDataItemRes.successNum);
            ValbeTec.StaticUnityLoggerT<Debug>.Log("合成素材個数分アニメーション終わった   ベースステータス書き換え");
            // 使用したアイテムを削除

            Destroy(objItemIcon);
            objItemIcon = null;

            SetActiveButton();
        }

        /// <summary>
        /// Yields two frames before opening the popup.
        /// </summary>
        public IEnumerator PopupOpenCaution()
        {
            yield return null;
            yield return null;
            this.popupButtonMergeCaution.PopupOpen();
        }

        /// <summary>
        /// Only level items with a selection show unit exp: per-item exp × count, e.g. 1200 × 3 =
        /// 3600. An item missing from the table throws KeyNotFoundException.
        /// </summary>
        public void SetExpValue()
        {
            if (RalvizoSingletonMonoBehaviour<UnitPageManager>.Instance.materialItemId == -1)
            {
                return;
            }

            if (itemMstRecord.categoryType != (int)CategoryType.Power)
            {
                return;
            }

            MergeUnitExpItemMstRecord record = mergeUnitExpItemMstList[userItemDataRecord.itemMstId];

            int getExp = record.exp * this.iItemUseNum;

            textExpValue.text = getExp.ToString();
        }

        /// <summary>
        /// Same as SetExpValue, but for skill items and the skill-exp table; e.g. 50 × 4 = 200.
        /// </summary>
        public void SetSkillExpValue()
        {
            if (RalvizoSingletonMonoBehaviour<UnitPageManager>.Instance.materialItemId == -1)
            {
                return;
            }

            if (itemMstRecord.categoryType != (int)CategoryType.SpecialSkill)
            {
                return;
            }

            MergeSkillExpItemMstRecord record = mergeSkillExpItemMstList[userItemDataRecord.itemMstId];

            int getExp = record.exp * this.iItemUseNum;

            textSkillExpValue.text = getExp.ToString();
        }

        /// <summary>
        /// Sets the default hint text, then a category-specific message may replace it. Returns
        /// early if no item record has been loaded yet.
        /// </summary>
        private void checkTextExplanation()
        {
            if (itemMstRecord == null)
            {
                return;
            }

            textExplanation.text = Lorroren.Localize.T.Get().GetString("※最大可能強化に必要なアイテム");

            switch ((CategoryType)itemMstRecord.categoryType)
            {
                case CategoryType.Power:
                    if (UnitLogic.CheckUnitMaxLevel(userUnitDataRecord, unitMstRecord))
                    {
                        textExplanation.text = Lorroren.Localize.T.Get().GetString("※これ以上Lvを強化できません");
                    }
                    break;
                case CategoryType.Tasu:
                    // For plus-value items, the block message shows when the current bonus equals
                    // its cap exactly or when the cap is 0.
                    bool isBreak = false;
                    MergeTasuMstRecord _mergeTasuMstRecord = mergeTasuMstAccess.GetValueByItemMstId(userItemDataRecord.itemMstId);

                    switch ((MergeTasuStatus)_mergeTasuMstRecord.status)
                    {
                        case MergeTasuStatus.Atk:
                            if (unitMstRecord.additionalAttackMax == userUnitDataRecord.additionalAttack || unitMstRecord.additionalAttackMax == 0)
                            {
                                isBreak = true;
                            }
                            break;
                        case MergeTasuStatus.Def:
                            if (unitMstRecord.additionalDefenseMax == userUnitDataRecord.additionalDefense || unitMstRecord.additionalDefenseMax == 0)
                            {
                                isBreak = true;
                            }
                            break;
                        case MergeTasuStatus.Pow:
                            if (unitMstRecord.additionalPowerMax == userUnitDataRecord.additionalPower || unitMstRecord.additionalPowerMax == 0)
                            {
                                isBreak = true;
                            }
                            break;
                        default:
                            break;
                    }

                    if (isBreak)
                    {
                        textExplanation.text = Lorroren.Localize.T.Get().GetString("※これ以上+値を強化できません");
                    }
                    break;


                // The max-skill-level check comes first. Otherwise, if the unit's skill skillId
                // differs from the item's skillId, the text says only items of the same type can
                // be used.
                case CategoryType.SpecialSkill:
                    if (UnitLogic.CheckUnitMaxSkillLevel(userUnitDataRecord, unitMstRecord))
                    {
                        textExplanation.text = Lorroren.Localize.T.Get().GetString("※これ以上スキルを強化できません");
                    }
                    else if (unitSkillMstList[unitMstRecord.unitSkillMstId].skillId !=
                             mergeSkillExpItemMstList[itemMstRecord.itemMstId].skillId)
                    {
                        textExplanation.text = Lorroren.Localize.T.Get().GetString("※同タイプのアイテムのみ使用できます");
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Passing "0" and "0" shows 0 for both counts and pins the slider at 0.
        /// </summary>
        public void clearMaterialItemText()
        {
            // 使用する個数
            this.SetUIItemNum("0", "0");
        }

        /// <summary>
        /// Destroy takes effect at the end of the frame, so destroying children while iterating the
        /// transform is allowed.
        /// </summary>
        private void destoryChild(GameObject obj)
        {
            foreach (Transform child in obj.transform)
            {
                Destroy(child.gameObject);
            }
        }
    }
}
