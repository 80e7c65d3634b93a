/*
 * Loads one unit's records (owned-unit data, unit master, skill master, ability list, and
 * favourite and selection flags) through its access objects, then builds a UnitStatusData view
 * from them. The Initialize overloads fill the fields and chain down to the int overload, which
 * loads the master, skill master and abilities; GetUnitData must run after one of them.
 * GetUnitData picks one of three builders: catalog values when no owned record is loaded, the
 * owned unit's current values, or a mix that keeps skill and bonus values but resets level and
 * base stats. Fields persist between Initialize calls on the same instance.
 */
using Lorroren;
using System.Collections.Generic;

namespace Ralvizo
{
	public class UnitStatusModel
	{
		/// <summary>
		/// Null until an overload that sets it runs; GetUnitData uses null here to choose the
		/// catalog view.
		/// </summary>
		protected UserUnitDataRecord userUnitDataRecord;
        protected UnitMstRecord unitMstRecord;
        protected UnitSkillMstRecord unitSkillMstRecord;
		protected List<UnitLogic.UnitAbilityData> unitAbilityData;
        protected UnitFavoriteDataRecord unitFavoriteDataRecord;
        protected UnitSelectionDataRecord unitSelectionDataRecord;

		protected UserUnitDataAccess userUnitDataAccess = new UserUnitDataAccess();
        protected UnitMstAccess unitMstAccess = new UnitMstAccess();
        protected UnitSkillMstAccess unitSkillMstAccess = new UnitSkillMstAccess();
		protected UnitAbilitySetMstDataAccess unitAbilitySetMstDataAccess = new UnitAbilitySetMstDataAccess();
        /// <summary>
        /// Reused by all builders. Only its skillLevel is set in this class, to the maximum for the
        /// unit's rarity, before the three skill calculations read it.
        /// </summary>
        protected BattleUserUnitDataRecord battleUserUnitDataRecord = new BattleUserUnitDataRecord();
        protected UnitFavoriteDataAccess unitFavoriteDataAccess = new UnitFavoriteDataAccess();
        protected UnitSelectionDataAccess unitSelectionDataAccess = new UnitSelectionDataAccess();

        /// <summary>
        /// ユーザーデータ取得
        /// </summary>
        public UserUnitDataRecord UserUnitData
        {
            get
            {
                return userUnitDataRecord;
            }
        }

        /// <summary>
        /// ユニットマスタ取得
        /// </summary>
        public UnitMstRecord UnitMst
        {
            get
            {
                return unitMstRecord;
            }
        }

        /// <summary>
        /// ユニットスキルマスタ取得
        /// </summary>
        public UnitSkillMstRecord UnitSkillMst
        {
            get
            {
                return unitSkillMstRecord;
            }
        }
        
        /// <summary>
        /// ユニット特性情報取得
        /// </summary>
        public List<UnitLogic.UnitAbilityData> UnitAbilityData
        {
            get
            {
                return unitAbilityData;
            }
        }

        /// <summary>
        /// ユニットお気に入り情報取得
        /// </summary>
        public UnitFavoriteDataRecord UnitFavoriteData
        {
            get
            {
                return unitFavoriteDataRecord;
            }
        }
		
        /// <summary>
        /// ユニット出撃・非出撃情報取得
        /// </summary>
        public UnitSelectionDataRecord UnitSelectionData
        {
            get
            {
                return unitSelectionDataRecord;
            }
        }
        
        /// <summary>
        /// 初期化
        /// </summary>
        /// <param name="userUnitDataId"></param>
        /// <param name="unitMstId"></param>
        public void Initialize(long userUnitDataId, int unitMstId)
        {
            // Favourite and selection records are not loaded on this path, so they stay null or
            // keep values from an earlier call. The given master id is used instead of the one
            // stored on the user record.
            userUnitDataRecord = userUnitDataAccess.GetUserUnitData(userUnitDataId);
            // unitMstId is an int here, so this call goes to the master-only overload, not back
            // into a long overload.
            Initialize(unitMstId);
        }

        /// <summary>
        /// 初期化
        /// </summary>
        /// <param name="userUnitDataId"></param>
        public void Initialize(long userUnitDataId)
        {
            // A long argument picks this overload, while an int literal or int variable picks the
            // master-only overload below; the argument type therefore decides whether user data is
            // loaded.
            userUnitDataRecord = userUnitDataAccess.GetUserUnitData(userUnitDataId);
            // Reads userUnitDataRecord's id, so the lookup above must return a record. A null
            // favourite or selection result here is read as false by IsFavorite and IsSelection.
            unitFavoriteDataRecord = unitFavoriteDataAccess.GetDataByUserUnitDataId(userUnitDataRecord.userUnitDataId);
            unitSelectionDataRecord = unitSelectionDataAccess.GetDataByUserUnitDataId(userUnitDataRecord.userUnitDataId);
            Initialize(userUnitDataRecord.unitMstId);
        }

        /// <summary>
        /// 初期化
        /// </summary>
        /// <param name="unitMstId"></param>
        public void Initialize(int unitMstId)
        {
			// The skill master is found through the unit master's unitSkillMstId, so the unit
			// master must load first; abilities are keyed by the unit master id. The user record,
			// favourite and selection fields are left untouched.
			unitMstRecord = unitMstAccess.GetDataByUnitMstId(unitMstId);
            unitSkillMstRecord = unitSkillMstAccess.GetDataByUnitSkillMstId(unitMstRecord.unitSkillMstId);
            unitAbilityData = unitAbilitySetMstDataAccess.GetUnitAbilityData(unitMstRecord.unitMstId);
        }
        
        /// <summary>
        /// 初期化
        /// </summary>
        /// <param name="userUnitDataRecord"></param>
        public void Initialize(UserUnitDataRecord userUnitDataRecord)
        {
            // Uses the passed record as is, without reloading it or the favourite and selection
            // data.
            this.userUnitDataRecord = userUnitDataRecord;
            Initialize(this.userUnitDataRecord.unitMstId);
        }

        /// <summary>
        /// ユニットデータの取得
        /// </summary>
		public UnitStatusData GetUnitData(UnitDetailDesplay unitDetailDesplay)
		{
            // Mix is checked before the null test, so it reads the owned record and needs one
            // loaded. Any other value gives the catalog view when no owned record is set, and the
            // current view otherwise.
            if (unitDetailDesplay == UnitDetailDesplay.Mix)
            {
                return getUnitMixData();
            }

            if (userUnitDataRecord == null)
            {
                return getUnitMaxData();
            }

		    return getUnitCurrentData();
		}

        /// <summary>
        /// ユニットデータの取得（MAX）
        /// </summary>
        private UnitStatusData getUnitMaxData()
        {
            // Every builder computes the skill maxima at the rarity's top skill level, whatever
            // the unit's own skill level is.
            battleUserUnitDataRecord.skillLevel = UnitLogic.GetSkillLevelMax(unitMstRecord.rarity);
            int skillAttack = BattleCalcLogic.GetSkillParamAttack(battleUserUnitDataRecord, unitSkillMstRecord);
            int skillPower = BattleCalcLogic.GetSkillParamPower(battleUserUnitDataRecord, unitSkillMstRecord);
            float skillCoolTime = BattleCalcLogic.GetSkillParamCoolTime(battleUserUnitDataRecord, unitSkillMstRecord);

            var unitStatusData = new UnitStatusData();
            // Zero stands for no owned unit in this catalog view.
            unitStatusData.userUnitDataId = 0;
            unitStatusData.starNum = UnitLogic.GetUnitRarity(unitMstRecord.rarity);
            unitStatusData.starMaxNum = UnitLogic.GetUnitRarity(unitMstRecord.maxRarity);
            unitStatusData.rarity = unitMstRecord.rarity;
            unitStatusData.element = unitMstRecord.element;
            unitStatusData.unitName = unitMstRecord.name;
            // Current-level fields are fixed at their starting values (level 1, zero exp and zero
            // current stats), while the Min and Max fields describe the range from master data.
            unitStatusData.level = 1;
            unitStatusData.levelMax = unitMstRecord.maxLevel;
            unitStatusData.levelExp = 0;
            unitStatusData.type = unitMstRecord.type;
            unitStatusData.jump = unitMstRecord.jumpType;
            // The ability list must hold at least two entries; only the first two are shown.
            unitStatusData.abilityName1 = unitAbilityData[0].abilityName;
            unitStatusData.abilityInfo1 = unitAbilityData[0].description;
            unitStatusData.abilityName2 = unitAbilityData[1].abilityName;
            unitStatusData.abilityInfo2 = unitAbilityData[1].description;
            unitStatusData.skillId = unitSkillMstRecord.skillId;
            unitStatusData.skillName = unitSkillMstRecord.skillName;
            unitStatusData.skillInfo = unitSkillMstRecord.skillDescription;
            unitStatusData.skillLevel = 1;
            unitStatusData.skillLevelMax = UnitLogic.GetSkillLevelMax(unitMstRecord.rarity);
            unitStatusData.skillExp = 0;
            unitStatusData.skillAtk = 0;
            unitStatusData.skillPow = 0;
            unitStatusData.skillCoolTime = 0;
            unitStatusData.skillAtkMax = skillAttack;
            unitStatusData.skillPowMax = skillPower;
            unitStatusData.skillCoolTimeMax = skillCoolTime;
            // Favourite and selection come from fields that may still hold an earlier unit's
            // records if this instance was reused; a null record gives false.
            unitStatusData.favorite = IsFavorite(unitFavoriteDataRecord);
            unitStatusData.selection = IsSelection(unitSelectionDataRecord);
            unitStatusData.flaver = unitMstRecord.story;
            unitStatusData.comment = unitMstRecord.unitDescription;
            unitStatusData.cv = unitMstRecord.charaVoiceName;
            unitStatusData.attack = 0;
            unitStatusData.attackMin = unitMstRecord.minAttack;
            // Maximum stats come from the UnitLogic helpers, fed the master minimum, 1 and
            // maxLevel; the same calls appear in all three builders.
            unitStatusData.attackMax = UnitLogic.GetUnitAttackParam(unitMstRecord.minAttack, 1, unitMstRecord.maxLevel);
            // Tas values range from 0 to the master's additional maximum; this catalog view shows
            // none gained.
            unitStatusData.attackTas = 0;
            unitStatusData.attackTasMin = 0;
            unitStatusData.attackTasMax = unitMstRecord.additionalAttackMax;
            unitStatusData.defense = 0;
            unitStatusData.defenseMin = unitMstRecord.minDefense;
            unitStatusData.defenseMax = UnitLogic.GetUnitDefenseParam(unitMstRecord.minDefense, 1, unitMstRecord.maxLevel);
            unitStatusData.defenseTas = 0;
            unitStatusData.defenseTasMin = 0;
            unitStatusData.defenseTasMax = unitMstRecord.additionalDefenseMax;
            unitStatusData.power = 0;
            unitStatusData.powerMin = unitMstRecord.minPower;
            unitStatusData.powerMax = UnitLogic.GetUnitPowerParam(unitMstRecord.minPower, 1, unitMstRecord.maxLevel);
            unitStatusData.powerTas = 0;
            unitStatusData.powerTasMin = 0;
            unitStatusData.powerTasMax = unitMstRecord.additionalPowerMax;
            unitStatusData.elementIconImage = UnitLogic.GetSpriteElementIconImage(unitMstRecord.element);
            // starNum, from GetUnitRarity, is used directly as the frame sprite index, so the
            // frame list needs an entry for every star count that call returns.
            unitStatusData.rareFrameImage = ViewElementEintity.Instance.spriteListElementFrame[unitStatusData.starNum];
            // Level 1 is passed for both gauges, so they turn yellow only if UnitLogic counts
            // level 1 as the maximum for this unit.
            unitStatusData.unitExpImage = getUnitExpGuageSprite(1, unitMstRecord);
            unitStatusData.skillExpImage = getSkillExpGuageSprite(1, unitMstRecord);

            return unitStatusData;
        }

        /// <summary>
        /// ユニットデータの取得（現在レベル）
        /// </summary>
        private UnitStatusData getUnitCurrentData()
        {
            battleUserUnitDataRecord.skillLevel = UnitLogic.GetSkillLevelMax(unitMstRecord.rarity);
            int skillAttack = BattleCalcLogic.GetSkillParamAttack(battleUserUnitDataRecord, unitSkillMstRecord);
            int skillPower = BattleCalcLogic.GetSkillParamPower(battleUserUnitDataRecord, unitSkillMstRecord);
            float skillCoolTime = BattleCalcLogic.GetSkillParamCoolTime(battleUserUnitDataRecord, unitSkillMstRecord);

            var unitStatusData = new UnitStatusData();
            // Current values are read from the owned record; ranges, names, texts and images come
            // from the masters and calculations.
            unitStatusData.userUnitDataId = userUnitDataRecord.userUnitDataId;
            unitStatusData.starNum = UnitLogic.GetUnitRarity(unitMstRecord.rarity);
            unitStatusData.starMaxNum = UnitLogic.GetUnitRarity(unitMstRecord.maxRarity);
            unitStatusData.rarity = unitMstRecord.rarity;
            unitStatusData.element = unitMstRecord.element;
            unitStatusData.unitName = unitMstRecord.name;
            // Level and exp are the owned ones; for example, a level 40 unit has its unit gauge
            // below checked at 40.
            unitStatusData.level = userUnitDataRecord.unitLevel;
            unitStatusData.levelMax = unitMstRecord.maxLevel;
            unitStatusData.levelExp = userUnitDataRecord.unitLevelExp;
            unitStatusData.type = unitMstRecord.type;
            unitStatusData.jump = unitMstRecord.jumpType;
            unitStatusData.abilityName1 = unitAbilityData[0].abilityName;
            unitStatusData.abilityInfo1 = unitAbilityData[0].description;
            unitStatusData.abilityName2 = unitAbilityData[1].abilityName;
            unitStatusData.abilityInfo2 = unitAbilityData[1].description;
            unitStatusData.skillId = unitSkillMstRecord.skillId;
            unitStatusData.skillName = unitSkillMstRecord.skillName;
            unitStatusData.skillInfo = unitSkillMstRecord.skillDescription;
            // Current skill values are the owned ones, but skillAtkMax and its siblings were
            // computed at the top skill level above, so each pair shows the owned value beside the
            // top-level value.
            unitStatusData.skillLevel = userUnitDataRecord.skillLevel;
            unitStatusData.skillLevelMax = UnitLogic.GetSkillLevelMax(unitMstRecord.rarity);
            unitStatusData.skillExp = userUnitDataRecord.skillLevelExp;
            unitStatusData.skillAtk = userUnitDataRecord.skillAttack;
            unitStatusData.skillPow = userUnitDataRecord.skillPower;
            unitStatusData.skillCoolTime = userUnitDataRecord.skillCoolTime;
            unitStatusData.skillAtkMax = skillAttack;
            unitStatusData.skillPowMax = skillPower;
            unitStatusData.skillCoolTimeMax = skillCoolTime;
            unitStatusData.favorite = IsFavorite(unitFavoriteDataRecord);
            unitStatusData.selection = IsSelection(unitSelectionDataRecord);
            unitStatusData.flaver = unitMstRecord.story;
            unitStatusData.comment = unitMstRecord.unitDescription;
            unitStatusData.cv = unitMstRecord.charaVoiceName;
            unitStatusData.attack = userUnitDataRecord.unitAttack;
            unitStatusData.attackMin = unitMstRecord.minAttack;
            // attackMax stays the master-derived value, not the owned attack, so the view pairs
            // the owned attack with that maximum.
            unitStatusData.attackMax = UnitLogic.GetUnitAttackParam(unitMstRecord.minAttack, 1, unitMstRecord.maxLevel);
            unitStatusData.attackTas = userUnitDataRecord.additionalAttack;
            unitStatusData.attackTasMin = 0;
            unitStatusData.attackTasMax = unitMstRecord.additionalAttackMax;
            unitStatusData.defense = userUnitDataRecord.unitDefense;
            unitStatusData.defenseMin = unitMstRecord.minDefense;
            unitStatusData.defenseMax = UnitLogic.GetUnitDefenseParam(unitMstRecord.minDefense, 1, unitMstRecord.maxLevel);
            unitStatusData.defenseTas = userUnitDataRecord.additionalDefense;
            unitStatusData.defenseTasMin = 0;
            unitStatusData.defenseTasMax = unitMstRecord.additionalDefenseMax;
            unitStatusData.power = userUnitDataRecord.unitPower;
            unitStatusData.powerMin = unitMstRecord.minPower;
            unitStatusData.powerMax = UnitLogic.GetUnitPowerParam(unitMstRecord.minPower, 1, unitMstRecord.maxLevel);
            unitStatusData.powerTas = userUnitDataRecord.additionalPower;
            unitStatusData.powerTasMin = 0;
            unitStatusData.powerTasMax = unitMstRecord.additionalPowerMax;
            unitStatusData.elementIconImage = UnitLogic.GetSpriteElementIconImage(unitMstRecord.element);
            unitStatusData.rareFrameImage = ViewElementEintity.Instance.spriteListElementFrame[unitStatusData.starNum];
            // Each gauge turns yellow when UnitLogic reports the owned unit or skill level as the
            // maximum for this master, and blue otherwise.
            unitStatusData.unitExpImage = getUnitExpGuageSprite(userUnitDataRecord.unitLevel, unitMstRecord);
            unitStatusData.skillExpImage = getSkillExpGuageSprite(userUnitDataRecord.skillLevel, unitMstRecord);

            return unitStatusData;
        }

        /// <summary>
        /// ユニットデータの取得(MIX退化用)
        /// </summary>
        private UnitStatusData getUnitMixData()
        {
            battleUserUnitDataRecord.skillLevel = UnitLogic.GetSkillLevelMax(unitMstRecord.rarity);
            int skillAttack = BattleCalcLogic.GetSkillParamAttack(battleUserUnitDataRecord, unitSkillMstRecord);
            int skillPower = BattleCalcLogic.GetSkillParamPower(battleUserUnitDataRecord, unitSkillMstRecord);
            float skillCoolTime = BattleCalcLogic.GetSkillParamCoolTime(battleUserUnitDataRecord, unitSkillMstRecord);

            var unitStatusData = new UnitStatusData();
            // Unit level, exp and base stats are reset as in the catalog view, while skill level,
            // skill exp, skill stats and the Tas bonus values are kept from the owned record. For
            // example, an owned unit at level 40 with additionalAttack 12 shows level 1, attack 0
            // and attackTas 12.
            unitStatusData.userUnitDataId = 0;
            unitStatusData.starNum = UnitLogic.GetUnitRarity(unitMstRecord.rarity);
            unitStatusData.starMaxNum = UnitLogic.GetUnitRarity(unitMstRecord.maxRarity);
            unitStatusData.rarity = unitMstRecord.rarity;
            unitStatusData.element = unitMstRecord.element;
            unitStatusData.unitName = unitMstRecord.name;
            unitStatusData.level = 1;
            unitStatusData.levelMax = unitMstRecord.maxLevel;
            unitStatusData.levelExp = 0;
            unitStatusData.type = unitMstRecord.type;
            unitStatusData.jump = unitMstRecord.jumpType;
            unitStatusData.abilityName1 = unitAbilityData[0].abilityName;
            unitStatusData.abilityInfo1 = unitAbilityData[0].description;
            unitStatusData.abilityName2 = unitAbilityData[1].abilityName;
            unitStatusData.abilityInfo2 = unitAbilityData[1].description;
            unitStatusData.skillId = unitSkillMstRecord.skillId;
            unitStatusData.skillName = unitSkillMstRecord.skillName;
            unitStatusData.skillInfo = unitSkillMstRecord.skillDescription;
            // Reads userUnitDataRecord directly; in this builder there is no fallback to the
            // catalog view when the owned record is null.
            unitStatusData.skillLevel = userUnitDataRecord.skillLevel;
            unitStatusData.skillLevelMax = UnitLogic.GetSkillLevelMax(unitMstRecord.rarity);
            unitStatusData.skillExp = userUnitDataRecord.skillLevelExp;
            unitStatusData.skillAtk = userUnitDataRecord.skillAttack;
            unitStatusData.skillPow = userUnitDataRecord.skillPower;
            unitStatusData.skillCoolTime = userUnitDataRecord.skillCoolTime;
            unitStatusData.skillAtkMax = skillAttack;
            unitStatusData.skillPowMax = skillPower;
            unitStatusData.skillCoolTimeMax = skillCoolTime;
            unitStatusData.favorite = IsFavorite(unitFavoriteDataRecord);
            unitStatusData.selection = IsSelection(unitSelectionDataRecord);
            unitStatusData.flaver = unitMstRecord.story;
            unitStatusData.comment = unitMstRecord.unitDescription;
            unitStatusData.cv = unitMstRecord.charaVoiceName;
            unitStatusData.attack = 0;
            unitStatusData.attackMin = unitMstRecord.minAttack;
            unitStatusData.attackMax = UnitLogic.GetUnitAttackParam(unitMstRecord.minAttack, 1, unitMstRecord.maxLevel);
            unitStatusData.attackTas = userUnitDataRecord.additionalAttack;
            unitStatusData.attackTasMin = 0;
            unitStatusData.attackTasMax = unitMstRecord.additionalAttackMax;
            unitStatusData.defense = 0;
            unitStatusData.defenseMin = unitMstRecord.minDefense;
            unitStatusData.defenseMax = UnitLogic.GetUnitDefenseParam(unitMstRecord.minDefense, 1, unitMstRecord.maxLevel);
            unitStatusData.defenseTas = userUnitDataRecord.additionalDefense;
            unitStatusData.defenseTasMin = 0;
            unitStatusData.defenseTasMax = unitMstRecord.additionalDefenseMax;
            unitStatusData.power = 0;
            unitStatusData.powerMin = unitMstRecord.minPower;
            unitStatusData.powerMax = UnitLogic.GetUnitPowerParam(unitMstRecord.minPower, 1, unitMstRecord.maxLevel);
            unitStatusData.powerTas = userUnitDataRecord.additionalPower;
            unitStatusData.powerTasMin = 0;
            unitStatusData.powerTasMax = unitMstRecord.additionalPowerMax;
            unitStatusData.elementIconImage = UnitLogic.GetSpriteElementIconImage(unitMstRecord.element);
            unitStatusData.rareFrameImage = ViewElementEintity.Instance.spriteListElementFrame[unitStatusData.starNum];
            // The unit gauge is drawn for level 1 but the skill gauge for the owned skill level,
            // matching the mixed values above.
            unitStatusData.unitExpImage = getUnitExpGuageSprite(1, unitMstRecord);
            unitStatusData.skillExpImage = getSkillExpGuageSprite(userUnitDataRecord.skillLevel, unitMstRecord);

            return unitStatusData;
        }

        /// <summary>
        /// お気に入りかチェック
        /// </summary>
        public bool IsFavorite(UnitFavoriteDataRecord unitFavoriteData)
        {
            // True only when a record exists and isRegist is exactly 1; an isRegist of 0 or 2, or
            // a null record, gives false.
            bool isFavorite = false;
            if (unitFavoriteData != null)
            {
                if (unitFavoriteData.isRegist == 1)
                {
                    isFavorite = true;
                }
            }
            
            return isFavorite;
        }

        /// <summary>
        /// 選出中かチェック
        /// </summary>
        public bool IsSelection(UnitSelectionDataRecord unitSelectionData)
        {
            // Same rule as IsFavorite: a null record or any isRegist other than 1 reads as not
            // selected.
            bool isSelection = false;
            if (unitSelectionData != null)
            {
                if (unitSelectionData.isRegist == 1)
                {
                    isSelection = true;
                }
            }

            return isSelection;
        }

        /// <summary>
        /// ユニットの経験値画像を取得
        /// </summary>
        private UnityEngine.Sprite getUnitExpGuageSprite(int currentLevel, UnitMstRecord unitMstRecord)
        {
            UnityEngine.Sprite sprite = null;
            // The sprite list is indexed by the GuageColorType value cast to int, so its order
            // must match that enum's Yellow and Blue positions.
            if (UnitLogic.CheckUnitMaxLevel(currentLevel, unitMstRecord))
            {
                sprite = ViewElementEintity.Instance.spriteListGuageColor[(int)GuageColorType.Yellow];
            }
            else
            {
                sprite = ViewElementEintity.Instance.spriteListGuageColor[(int)GuageColorType.Blue];
            }

            return sprite;
        }

        /// <summary>
        /// スキルの経験値画像を取得
        /// </summary>
        private UnityEngine.Sprite getSkillExpGuageSprite(int currentSkillLevel, UnitMstRecord unitMstRecord)
        {
            UnityEngine.Sprite sprite = null;
            // Uses CheckUnitMaxSkillLevel, which takes the unit master rather than the skill
            // master.
            if (UnitLogic.CheckUnitMaxSkillLevel(currentSkillLevel, unitMstRecord))
            {
                sprite = ViewElementEintity.Instance.spriteListGuageColor[(int)GuageColorType.Yellow];
            }
            else
            {
                sprite = ViewElementEintity.Instance.spriteListGuageColor[(int)GuageColorType.Blue];
            }

            return sprite;
        }
    }
}
