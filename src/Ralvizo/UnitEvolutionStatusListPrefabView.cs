/*
 * Fills the unit-evolution status panel with a unit icon, base and added attack, defense and power
 * values with matching sliders, abilities, skill level and gauge, the gold cost, and a row of
 * material icons. MakeUnitIcon has to run before SetUIUnitIcon, because the latter uses the
 * UnitIcon component that the former stores. InitDisplay zeroes the panel, and SetUIStatus plus
 * SetUIEvoStatusBar fill it from a master status record and a unit model. Slider ranges and the
 * skill icon and gauge sprites come from the ViewElementEintity singleton. Each enable destroys
 * icons left under the icon cover and material covers, so a new fill does not stack on old ones.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

namespace Ralvizo
{
    public class UnitEvolutionStatusListPrefabView : MonoBehaviour
    {

        /// <summary>
        /// Prefab instantiated once per MakeUnitIcon call under objUnitIconCover; it must carry a
        /// UnitIcon component.
        /// </summary>
        [SerializeField] GameObject objUnitIconCommonPrefab;
        /// <summary>
        /// Prefab instantiated once per material entry; it must carry a
        /// UnitEvolutionStatusMaterialPrefabView component.
        /// </summary>
        [SerializeField] GameObject objUnitIconMaterialPrefab;
        [SerializeField] GameObject objUnitIconCover;
        [SerializeField] GameObject objUnitBlackOver;
        [SerializeField] Text textDef;
        [SerializeField] Text textDefTas;
        [SerializeField] Text textAtk;
        [SerializeField] Text textAtkTas;
        [SerializeField] Text textPow;
        [SerializeField] Text textPowTas;
        [SerializeField] Text textLuck;
        [SerializeField] Text textJump;
        [SerializeField] Text textAbility1;
        [SerializeField] Text textAbility2;
        [SerializeField] Text textSkill;
        [SerializeField] Text textSkillLv;
        [SerializeField] Text textSkillLvMax;
        [SerializeField] Text textUseMoney;
        [SerializeField] Text textHaveMoney;
        [SerializeField] Slider sliderAtk;
        [SerializeField] Slider sliderAtkTas;
        [SerializeField] Slider sliderDef;
        [SerializeField] Slider sliderDefTas;
        [SerializeField] Slider sliderPow;
        [SerializeField] Slider sliderPowTas;
        [SerializeField] Slider sliderSkillLv;
        [SerializeField] Image imageSkillExp;
        [SerializeField] Image imageSkillIcon;
        /// <summary>
        /// Parent slots for material icons, indexed in step with the lists passed to
        /// SetUIUnitEvolMaterialList; OnEnable also empties them.
        /// </summary>
        [SerializeField] List<GameObject> objListMaterialCover;
        /// <summary>
        /// Set by MakeUnitIcon and null until then, so calling SetUIUnitIcon first throws
        /// NullReferenceException.
        /// </summary>
        UnitIcon unitIcon;
        /// <summary>
        /// Pair of objects that ChangeEvolutionDisplay and NonDisplayStatus keep in opposite active
        /// states.
        /// </summary>
        public EvolutionBlock ObjEvolutionBlock;
        
        [System.Serializable]
        public class EvolutionBlock
        {
            public GameObject OffBlock;
            public GameObject OnBlock;
        }

        /// <summary>
        /// Runs on every enable, so children left from an earlier fill are cleared before new icons
        /// are made. Destroy is deferred to the end of the frame, but it only marks the children
        /// that exist now, so icons created later in the same frame are kept.
        /// </summary>
        void OnEnable()
        {
            removeBaseUnitIcon();
            removeBaseItemIcon();
        }

        /// <summary>
        /// Exactly one block is active afterwards: OnBlock when isOn is true, OffBlock otherwise.
        /// </summary>
        public void ChangeEvolutionDisplay(bool isOn)
        {
            if (isOn)
            {
                ObjEvolutionBlock.OnBlock.SetActive(true);
                ObjEvolutionBlock.OffBlock.SetActive(false);
            }
            else
            {
                ObjEvolutionBlock.OnBlock.SetActive(false);
                ObjEvolutionBlock.OffBlock.SetActive(true);
            }
        }
        /// <summary>
        /// Gives the same result as ChangeEvolutionDisplay(false).
        /// </summary>
        public void NonDisplayStatus() 
        {
            ObjEvolutionBlock.OnBlock.SetActive(false);
            ObjEvolutionBlock.OffBlock.SetActive(true);
        }

        public void MakeUnitIcon()
        {
            // Each call adds another icon and overwrites unitIcon, so only the newest icon is
            // reachable from this view until OnEnable clears the cover.
            GameObject _prefab = Instantiate(objUnitIconCommonPrefab);
            Transform _prefabParentTransform = _prefab.transform;
            _prefabParentTransform.SetParent(objUnitIconCover.transform);
            // SetParent keeps the world position by default, so the local position and scale are
            // reset afterwards to centre the icon in the cover at its own size.
            _prefabParentTransform.localPosition = Vector3.zero;
            _prefabParentTransform.localScale = Vector3.one;
            unitIcon = _prefab.GetComponent<UnitIcon>();
        }

        public void SetUIUnitIcon(UnitIcon.UnitIconData data) {
            unitIcon.SetUI(data);
        }

        public void SetUISkillIcon(Sprite sprite) {
            imageSkillIcon.sprite = sprite;
        }
        
        /// <summary>
        /// Blanks the panel to zeros or empty text. Each stat slider takes its range from the
        /// singleton and its value is set to 0, while the skill slider gets a range of 0 to 0.
        /// </summary>
        public void InitDisplay()
        {
            textDef.text = "0";
            textDefTas.text = "0";
            textAtk.text = "0";
            textAtkTas.text = "0";
            textPow.text = "0";
            textPowTas.text = "0";
            textAbility1.text = string.Empty;
            textAbility2.text = string.Empty;
            textSkill.text = string.Empty;
            textSkillLv.text = "0";
            textSkillLvMax.text = "0";
            textJump.text = string.Empty;
            textUseMoney.text = string.Empty;

            // On each slider maxValue is assigned before value, because Slider clamps value into
            // its current range.
            sliderAtk.maxValue = RalvizoSingletonMonoBehaviour<ViewElementEintity>.Instance.iUnitStatusMaxAtk;
            sliderAtk.value = 0;
            sliderAtkTas.maxValue = RalvizoSingletonMonoBehaviour<ViewElementEintity>.Instance.iUnitStatusMaxAtkTas;
            sliderAtkTas.value = 0;
            sliderDef.maxValue = RalvizoSingletonMonoBehaviour<ViewElementEintity>.Instance.iUnitStatusMaxDef;
            sliderDef.value = 0;
            sliderDefTas.maxValue = RalvizoSingletonMonoBehaviour<ViewElementEintity>.Instance.iUnitStatusMaxDefTas;
            sliderDefTas.value = 0;
            sliderPow.maxValue = RalvizoSingletonMonoBehaviour<ViewElementEintity>.Instance.iUnitStatusMaxPow;
            sliderPow.value = 0;
            sliderPowTas.maxValue = RalvizoSingletonMonoBehaviour<ViewElementEintity>.Instance.iUnitStatusMaxPowTas;
            sliderPowTas.value = 0;
            sliderSkillLv.value = 0;
            sliderSkillLv.maxValue = 0;
        }

        /// <summary>
        /// Base stats come from the master record's min values and the added stats from the user's
        /// unit data. unitAbilitySetMst needs at least two entries, and the skill icon table needs
        /// an entry at skillId and, inside it, one at element, or the indexers throw.
        /// </summary>
        public void SetUIStatus(UnitEvolutionModel.MstUnitStatus unitStatus, 
                                UnitIconButtonModel unitModel, 
                                UserDataRecord userData, 
                                string strUseMoney)
        {
            textDef.text = unitStatus.unitMst.minDefense.ToString();
            textDefTas.text = unitModel.UserUnitData.additionalDefense.ToString();
            textAtk.text = unitStatus.unitMst.minAttack.ToString();
            textAtkTas.text = unitModel.UserUnitData.additionalAttack.ToString();
            // F1 gives one decimal place, so a power of 12.345 shows as 12.3 and 7 shows as 7.0.
            textPow.text = unitStatus.unitMst.minPower.ToString("F1");
            textPowTas.text = unitModel.UserUnitData.additionalPower.ToString("F1");
            textAbility1.text = unitStatus.unitAbilitySetMst[0].abilityName;
            textAbility2.text = unitStatus.unitAbilitySetMst[1].abilityName;
            textSkill.text = unitStatus.unitSkillMst.skillName;
            textSkillLv.text = unitModel.UserUnitData.skillLevel.ToString();
            textSkillLvMax.text = UnitLogic.GetSkillLevelMax(unitStatus.unitMst.rarity).ToString();
            textJump.text = unitStatus.unitMst.jumpType.ToString();
            textUseMoney.text = strUseMoney;
            // Both values go through int.Parse, so strUseMoney must be a plain integer string; an
            // empty or formatted string throws FormatException. With 500 gold and a cost of "800"
            // the cost text turns red; with 800 gold or more it is white.
            textUseMoney.color = (canUseGold(userData.gold.ToString(), strUseMoney) == false) ? Color.red : Color.white; 

            SetUISkillIcon(RalvizoSingletonMonoBehaviour<ViewElementEintity>.Instance
                                                                               .spriteListSkillIcon[unitStatus.unitSkillMst.skillId]
                                                                               .spriteSkillElement[unitStatus.unitMst.element]);
        }

        /// <summary>
        /// Fills the sliders from the same sources as the SetUIStatus texts, then shows skill
        /// progress on a 0 to 1 scale.
        /// </summary>
        public void SetUIEvoStatusBar(UnitEvolutionModel.MstUnitStatus unitStatus,
                                      UnitIconButtonModel unitModel)
        {
            // This is the experience needed at the rarity's maximum skill level, and the progress
            // ratio below divides by it.
            int iMaxExpVal = UnitLogic.GetNeedSkillExpCurrentLevel(UnitLogic.GetSkillLevelMax(unitStatus.unitMst.rarity));

            sliderAtk.maxValue = RalvizoSingletonMonoBehaviour<ViewElementEintity>.Instance.iUnitStatusMaxAtk;
            sliderAtk.value = unitStatus.unitMst.minAttack;
            sliderAtkTas.maxValue = RalvizoSingletonMonoBehaviour<ViewElementEintity>.Instance.iUnitStatusMaxAtkTas;
            sliderAtkTas.value = unitModel.UserUnitData.additionalAttack;
            sliderDef.maxValue = RalvizoSingletonMonoBehaviour<ViewElementEintity>.Instance.iUnitStatusMaxDef;
            sliderDef.value = unitStatus.unitMst.minDefense;
            sliderDefTas.maxValue = RalvizoSingletonMonoBehaviour<ViewElementEintity>.Instance.iUnitStatusMaxDefTas;
            sliderDefTas.value = unitModel.UserUnitData.additionalDefense;
            sliderPow.maxValue = RalvizoSingletonMonoBehaviour<ViewElementEintity>.Instance.iUnitStatusMaxPow;
            sliderPow.value = unitStatus.unitMst.minPower;
            sliderPowTas.maxValue = RalvizoSingletonMonoBehaviour<ViewElementEintity>.Instance.iUnitStatusMaxPowTas;
            sliderPowTas.value = unitModel.UserUnitData.additionalPower;
            // The skill slider works on a ratio rather than on raw experience.
            sliderSkillLv.maxValue = 1.0f;

            // 最大レベルに達していない時とトータルで最大の時と条件分岐
            sliderSkillLv.value = (UnitLogic.CheckUnitMaxSkillLevel(unitModel.UserUnitData, unitStatus.unitMst) == false) ? 
                                  getSlideSkillBarRatio(unitModel.UserUnitData.skillLevelExp, iMaxExpVal) : 1.0f;
            // The gauge sprite follows the same max-level test, here given the skill level rather
            // than the whole user record.
            imageSkillExp.sprite = getSkillExpGuageSprite(unitModel.UserUnitData.skillLevel, unitStatus.unitMst);
        }

        /// <summary>
        /// True when held gold is at least the cost; equal amounts count as affordable.
        /// </summary>
        private bool canUseGold(string strHaveNum, string strUseNum)
        {
            if (int.Parse(strHaveNum) >= int.Parse(strUseNum)) return true;
            else return false;
        }

        /// <summary>
        /// Picks index 3 of spriteListGuageColor at maximum skill level and index 4 otherwise, so
        /// that list needs at least five entries.
        /// </summary>
        private Sprite getSkillExpGuageSprite(int currentSkillLevel, UnitMstRecord unitMstRecord)
        {

            Sprite sprite = null;

            if(UnitLogic.CheckUnitMaxSkillLevel(currentSkillLevel, unitMstRecord))
            {
                sprite = RalvizoSingletonMonoBehaviour<ViewElementEintity>.Instance.spriteListGuageColor[3];
            }
            else
            {
                sprite = RalvizoSingletonMonoBehaviour<ViewElementEintity>.Instance.spriteListGuageColor[4];
            }

            return sprite;
        }

        private float getSlideSkillBarRatio(int currentVal, int maxExpVal)
        {
            // Casting both operands keeps the fraction: 300 of 1200 gives 0.25, where integer
            // division would give 0.
            return (float)currentVal / (float)maxExpVal;
        }


        /// <summary>
        /// The loop length comes from spriteListIcon, so the other four lists and
        /// objListMaterialCover must each have at least that many entries or the indexers throw.
        /// This method clears nothing; OnEnable is what empties the covers between fills.
        /// </summary>
        public void SetUIUnitEvolMaterialList(List<Sprite> spriteListIcon, 
                                              List<int> iListRare, 
                                              List<int> iElement,
                                              List<string> strListHaveNum,
                                              List<string> strListUseNum)
        {
            int iLength = spriteListIcon.Count;
            for (int i = 0; i < iLength; i++)
            {
                GameObject _prefab = Instantiate(objUnitIconMaterialPrefab);
                Transform _prefabParentTransform = _prefab.transform;
                _prefabParentTransform.SetParent(objListMaterialCover[i].transform);
                _prefabParentTransform.localPosition = Vector3.zero;
                _prefabParentTransform.localScale = Vector3.one;

                UnitEvolutionStatusMaterialPrefabView view = _prefab.GetComponent<UnitEvolutionStatusMaterialPrefabView>();
                // MakeIcon must come before SetUiItemIcon, which uses the ItemIcon that MakeIcon
                // creates.
                view.MakeIcon();
                view.SetUiItemIcon(iListRare[i],
                                   iElement[i],
                                   spriteListIcon[i]);
                view.SetUINum(strListHaveNum[i], 
                              strListUseNum[i]);
            }
        }

        /// <summary>
        /// ブラックオーバーレイのアクティブ状態を設定
        /// </summary>
        public void SetActiveBlackOver(bool isActive)
        {
            objUnitBlackOver.SetActive(isActive);
        }

        /// <summary>
        /// childCount is read once. Because Destroy is deferred, GetChild(i) still sees the
        /// original children in order for the whole loop.
        /// </summary>
        void removeBaseUnitIcon()
        {
            int iLength = objUnitIconCover.transform.childCount;
            for (int i = 0; i < iLength; i++)
            {
                Destroy(objUnitIconCover.transform.GetChild(i).gameObject);
            }
        }

        void removeBaseItemIcon()
        {
            // Runs the same deferred-destroy sweep as removeBaseUnitIcon on each material slot.
            foreach (GameObject cover in objListMaterialCover)
            {
                int childCount = cover.transform.childCount;
                for(int i = 0; i < childCount; i++)
                {
                    Destroy(cover.transform.GetChild(i).gameObject);
                }
            }
        }
    }
}
