/*
 * Fills a unit status panel from master data and the player's unit record. It shows type, jump
 * type, ability and skill names, skill level and icons, and it shows base and additional defense,
 * attack and power both as text and as sliders. The three-argument SetUI also sets the unit and
 * element icons, while the two-argument form leaves those images as they were. Slider ranges come
 * from the shared ViewElementEintity limits.
 */
using UnityEngine;
using UnityEngine.UI;


namespace Ralvizo
{
    public class ViewUnitStatus : MonoBehaviour
    {
        public Text textTas;

        public Text textType;
        public Text texCost;
        //デフォルト
        public Text textDef;
        public Text textDefSub;
        public Text textAtk;
        public Text textAtkSub;
        public Text texPow;
        public Text texPowSub;

        public Text textSize;
        public Text textJump;

        public Text textAbility1;
        public Text textAbility2;

        public Text textSkillName;
        public Text textSkillLv;

        public Image imageUnitIcon;
        public Image imageUnitElement;
        public Image imageUnitSkillIcon;

        public Slider sliderDefMain;
        public Slider sliderDefSub;
        public Slider sliderAtkMain;
        public Slider sliderAtkSub;
        public Slider sliderPowMain;
        public Slider sliderPowSub;

        public GameObject Ability1;
        public GameObject Ability2;

        private UnitSkillMstAccess unitSkillMstAccess = new UnitSkillMstAccess();
        private UnitAbilitySetMstDataAccess unitAbilitySetMstDataAccess = new UnitAbilitySetMstDataAccess();
        /// <summary>
        /// UI表示
        /// </summary>
        /// <param name="unit"></param>
        public void SetUI(UnitMstRecord unit, UserUnitDataRecord userUnitDataRecord, Sprite spriteUnitIcon)
        {
            SetUIUnitIcon(spriteUnitIcon, unit.element);
            SetUIInfo(unit, userUnitDataRecord);
            SetUISlider(userUnitDataRecord);
        }
        /// <summary>
        /// Leaves imageUnitIcon and imageUnitElement as they were.
        /// </summary>
        public void SetUI(UnitMstRecord unit, UserUnitDataRecord userUnitDataRecord)
        {
            SetUIInfo(unit, userUnitDataRecord);
            SetUISlider(userUnitDataRecord);
        }

        private void SetUIUnitIcon(Sprite spriteUnitIcon, int element)
        {
            // element is used directly as an index into spriteListElementIcon, so it must be a
            // valid index into that list.
            imageUnitElement.sprite = RalvizoSingletonMonoBehaviour<ViewElementEintity>.Instance.spriteListElementIcon[element];
            imageUnitIcon.sprite = spriteUnitIcon;
        }

        private void SetUIInfo(UnitMstRecord unit, UserUnitDataRecord userUnitDataRecord)
        {
            textType.text = unit.type.ToString();
            textJump.text = unit.jumpType.ToString();
            {//スキル名
                // unitSkillMstRecord is fetched first because its skillName and skillId are needed
                // after both ability rows are set.
                UnitSkillMstRecord unitSkillMstRecord = unitSkillMstAccess.GetDataByUnitSkillMstId(unit.unitSkillMstId);
                //アビリティ名
                var abilityDatas = unitAbilitySetMstDataAccess.GetUnitAbilityData(unit.unitMstId);
                // abilityDatas must hold at least two entries; each slot is checked separately, so
                // slot 0 can be hidden while slot 1 shows.
                if(string.IsNullOrEmpty(abilityDatas[0].abilityName))
                {
                    // An empty name hides the row; a non-empty name shows it again.
                    Ability1.SetActive(false);
                }
                else
                {
                    Ability1.SetActive(true);
                    textAbility1.text = abilityDatas[0].abilityName;
                }

                if (string.IsNullOrEmpty(abilityDatas[1].abilityName))
                {
                    Ability2.SetActive(false);
                }
                else
                {
                    Ability2.SetActive(true);
                    textAbility2.text = abilityDatas[1].abilityName;
                }
                textSkillName.text = unitSkillMstRecord.skillName;
                textSkillLv.text = userUnitDataRecord.skillLevel.ToString();
                // The skill icon is picked by two indices: skillId selects the entry in
                // spriteListSkillIcon and the unit's element selects the variant inside it, e.g.
                // skillId 3 with element 1 uses spriteListSkillIcon[3].spriteSkillElement[1].
                imageUnitSkillIcon.sprite = RalvizoSingletonMonoBehaviour<ViewElementEintity>.Instance.spriteListSkillIcon[unitSkillMstRecord.skillId].spriteSkillElement[unit.element];
            }
        }

        private void SetUISlider(UserUnitDataRecord userUnitDataRecord)
        {
            textDef.text = userUnitDataRecord.unitDefense.ToString();
            textDefSub.text = userUnitDataRecord.additionalDefense.ToString();
            textAtk.text = userUnitDataRecord.unitAttack.ToString();
            textAtkSub.text = userUnitDataRecord.additionalAttack.ToString();
            texPow.text = userUnitDataRecord.unitPower.ToString();
            texPowSub.text = userUnitDataRecord.additionalPower.ToString();

            // maxValue is set before value on every slider because a Unity Slider clamps value to
            // its current range; setting value first could clamp it against the previous maximum,
            // e.g. 1200 against an old max of 1000 would stay 1000. A stat above the limit shows
            // as a full bar while the text still shows the real number.
            sliderDefMain.maxValue = RalvizoSingletonMonoBehaviour<ViewElementEintity>.Instance.iUnitStatusMaxDef;
            sliderDefMain.value = userUnitDataRecord.unitDefense;

            // Sub sliders use the separate Tas limits, so additional stats are scaled against
            // their own maxima rather than the base ones.
            sliderDefSub.maxValue = RalvizoSingletonMonoBehaviour<ViewElementEintity>.Instance.iUnitStatusMaxDefTas;
            sliderDefSub.value = userUnitDataRecord.additionalDefense;

            sliderAtkMain.maxValue = RalvizoSingletonMonoBehaviour<ViewElementEintity>.Instance.iUnitStatusMaxAtk;
            sliderAtkMain.value = userUnitDataRecord.unitAttack;

            sliderAtkSub.maxValue = RalvizoSingletonMonoBehaviour<ViewElementEintity>.Instance.iUnitStatusMaxAtkTas;
            sliderAtkSub.value = userUnitDataRecord.additionalAttack;

            sliderPowMain.maxValue = RalvizoSingletonMonoBehaviour<ViewElementEintity>.Instance.iUnitStatusMaxPow;
            sliderPowMain.value = userUnitDataRecord.unitPower;

            sliderPowSub.maxValue = RalvizoSingletonMonoBehaviour<ViewElementEintity>.Instance.iUnitStatusMaxPowTas;
            sliderPowSub.value = userUnitDataRecord.additionalPower;
        }
    }
}
