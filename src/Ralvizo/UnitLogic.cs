/*
 * Provides static helpers for the unit screens: checks of level, skill and bonus caps against
 * master records, experience lookups for progress bars, stat formulas, and builders that turn a
 * UnitIconButtonModel or a deck entry into popup or deck status data. Most lookups create a fresh
 * data-access object per call and query the master tables through it, so the static tables
 * skillMaxLevel and unitSize are the only state kept between calls. GetUnitDetailData runs
 * UpdateUnitDetailData first, which loads a UnitStatusModel, copies its values, fills the stats
 * through ChangeParameter and sets the 3D model's evolution shader value, and then adds the title,
 * animator and stand sprites. SliderBarAnimation chains slider tweens through its own finish
 * callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Ralvizo
{
	public class UnitLogic
	{
        /// <summary>
        /// Ten. GetUnitRarity also uses it as the divisor that turns a rarity code into a star
        /// count.
        /// </summary>
        public const int SelectUnitMax = 10;
        /// <summary>
        /// Material units at this rarity code or above make CheckCautionRarity return true.
        /// </summary>
        public const int CautionRarity = 40;
		/// <summary>
		/// Defined as CautionRarity, so changing that constant changes this one too.
		/// </summary>
		public const int UnitSellCautionRarity = CautionRarity;
		public const float AttributeFactor = 1.5f;
		public const float UniqueSkillExp = 3f;
		public const int SelectUnitSaleMax = 20;

		public const float UpStatusSubParameter = 0.2f;
		public const float UpSkillLvSameSubUnit = 0.2f;

		public const int UnitSortAbilitySelectLimit = 1;
        public const float UnitMergeGaugeAnimTime = 3.4f;
		public const string NoneAbilityReplaceStr = "-";
		/// <summary>
		/// GetUnitExpData fills only level; the other fields keep their default of zero there.
		/// </summary>
		public class UnitExpData
		{
			public int nextExp;
			public int maxExp;
			public int currentExp;
			public int level;
		}

		public class UnitAbilityData
		{
			public string abilityName;
			public string description;
			public int abilityType;
			public int abilityMstId;

			public int compareType;
			public float compareValue;
		}

		/// <summary>
		/// Animates a slider through value full wraps before it settles on to. Callers set the
		/// public fields and call UpdateValue once; each later call comes from the finish event of
		/// the previous tween.
		/// </summary>
		public class SliderBarAnimation
		{
			public Slider slider;
			public float from;
			public float to;
			public int value;
			public float speed;
			public UnityEngine.Events.UnityAction OnFinish;
			/// <summary>
			/// Added to the divisor of the segment time, so a larger max makes every segment
			/// shorter without adding segments.
			/// </summary>
			public int max;
			bool init;
			float oneTime;
			public void UpdateValue()
			{
				// The segment time is computed only on the first call, so it stays fixed while
				// value counts down; recomputing it later would make the later segments longer.
				// Example: speed 3, value 2 and max 0 give oneTime 3 / (2 + 1 + 0) = 1 for each of
				// the three tweens.
				if (!init)
				{
					oneTime = speed;
					// With no wraps, the whole speed is used for the single tween.
					if (value > 0)
					{
						oneTime = speed/(value + 1 + this.max);
					}
					init = true;
				}
				if (value > 0)
				{
					// A wrap tweens from the current start up to 1 and registers UpdateValue as
					// the finish listener, so the next segment starts when this one ends.
					uTools.uTweenSlider uts = uTools.uTweenSlider.Begin(slider, oneTime, 0.0f, from, 1);
					uts.onFinished = new UnityEngine.Events.UnityEvent ();
					uts.onFinished.AddListener (UpdateValue);
					--value;
					// After the first wrap, every later segment starts from an empty bar.
					from=0;

				}
				else
				{
					// The last segment tweens to the target value. OnFinish is attached only to
					// this tween, and without it the finish event is set to null.
					uTools.uTweenSlider uts = uTools.uTweenSlider.Begin(slider, oneTime, 0.0f, from, to);
					if (OnFinish != null)
					{
						uts.onFinished = new UnityEngine.Events.UnityEvent ();
						uts.onFinished.AddListener (OnFinish);
					} else {
						uts.onFinished = null;
					}
				}
			}
		}

        /// <summary>
        /// Keys 1 to 4 all map to "S"; the indexer throws KeyNotFoundException for any other key.
        /// </summary>
        public static Dictionary<int, string> unitSize = new Dictionary<int, string>
        {
            {
                1,
                "S"
            },
            {
                2,
                "S"
            },
            {
                3,
                "S"
            },
            {
                4,
                "S"
            }
        };
		/// <summary>
		/// The keys are rarity codes, not star counts: 20/30/40/50 are ★2 to ★5, and 61/62/63 are the
		/// ★6 forms. The values are the skill level caps. A rarity missing from this table
		/// makes GetSkillLevelMax throw KeyNotFoundException. 63 shares 62's cap, as it shares its
		/// title in GetUnitDetailTitle.
		/// </summary>
		public static Dictionary<int, int> skillMaxLevel = new Dictionary<int, int>
		{
			{
				20,
				10
			},
			{
				30,
				10
			},
			{
				40,
				20
			},
			{
				50,
				30
			},
			{
				61,
				40
			},
			{
				62,
				40
			},
			{
				63,
				40
			}
		};

        public static bool CheckUnitMaxLevel(UserUnitDataRecord userUnitDataRecord, UnitMstRecord unitMstRecord)
        {
            return CheckUnitMaxLevel (userUnitDataRecord.unitLevel, unitMstRecord);
        }

        /// <summary>
        /// Uses equality, so a level above maxLevel reports false.
        /// </summary>
        public static bool CheckUnitMaxLevel(int currentLevel, UnitMstRecord unitMstRecord)
        {
            if (currentLevel == unitMstRecord.maxLevel) {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Checks defense tasu max.
        /// </summary>
        /// <returns><c>true</c>, if defense tasu max was checked, <c>false</c> otherwise.</returns>
        /// <param name="userUnitDataRecord">User unit data record.</param>
        /// <param name="unitMstRecord">Unit Mst record.</param>>
        public static bool CheckDefTasuMax(UserUnitDataRecord userUnitDataRecord, UnitMstRecord unitMstRecord)
        {
            // True only when the stored bonus equals the master cap exactly; the attack and power
            // checks below follow the same rule.
            if (userUnitDataRecord.additionalDefense == unitMstRecord.additionalDefenseMax) {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Checks attack tasu max.
        /// </summary>
        /// <returns><c>true</c>, if attack tasu max was checked, <c>false</c> otherwise.</returns>
        /// <param name="userUnitDataRecord">User unit data record.</param>
        /// <param name="unitMstRecord">Unit Mst record.</param>
        public static bool CheckAttackTasuMax(UserUnitDataRecord userUnitDataRecord, UnitMstRecord unitMstRecord)
        {
            if (userUnitDataRecord.additionalAttack == unitMstRecord.additionalAttackMax) {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Checks power tasu max.
        /// </summary>
        /// <returns><c>true</c>, if power tasu max was checked, <c>false</c> otherwise.</returns>
        /// <param name="userUnitDataRecord">User unit data record.</param>
        /// <param name="unitMstRecord">Unit Mst record.</param>
        public static bool CheckPowerTasuMax(UserUnitDataRecord userUnitDataRecord, UnitMstRecord unitMstRecord)
        {
            if (userUnitDataRecord.additionalPower == unitMstRecord.additionalPowerMax) {
                return true;
            }

            return false;
        }

        public static bool CheckUnitMaxSkillLevel(UserUnitDataRecord userUnitDataRecord, UnitMstRecord unitMstRecord)
        {
            return CheckUnitMaxSkillLevel (userUnitDataRecord.skillLevel, unitMstRecord);
        }

        public static bool CheckUnitMaxSkillLevel(int currentSkillLevel, UnitMstRecord unitMstRecord)
        {
            // The cap comes from skillMaxLevel through GetSkillLevelMax, so a rarity code missing
            // from that table throws instead of returning false.
            if (currentSkillLevel == GetSkillLevelMax(unitMstRecord.rarity))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// ユニットのレアリティごとのスキル最大レベルを取得します
        /// </summary>
        /// <returns>The skill level max.</returns>
        /// <param name="rarity">Rarity.</param>
        public static int GetSkillLevelMax(int rarity)
        {
            return skillMaxLevel [rarity];
        }

        
        public static bool CheckCautionRarity()
        {
            bool isCautionRarity = false;
            
            // The whole unit master is loaded once as a dictionary keyed by unitMstId, so each
            // material unit costs only one user-data query and one lookup.
            UnitMstAccess umAccess = new UnitMstAccess ();
            UserUnitDataAccess userUnitDataAccess = new UserUnitDataAccess ();
            Dictionary<int, UnitMstRecord> unitMstRecords = umAccess.GetAllDataKeyUnitMstId ();

            // Stops at the first material unit whose rarity code is CautionRarity (40) or higher;
            // an empty material list gives false. A unitMstId missing from the master throws
            // KeyNotFoundException.
            foreach (long userUnitDataId in UnitPageManager.Instance.materialUnit) {
                UserUnitDataRecord userUnitData = userUnitDataAccess.GetUserUnitData (userUnitDataId);
                UnitMstRecord unitMstRecord = unitMstRecords [userUnitData.unitMstId];

                if (unitMstRecord.rarity >= CautionRarity) {
                    return true;
                }
            }
            
            return isCautionRarity;
        }

        public static int GetSkillLevelExp(int level)
        {
            SkillLevelMstAccess skillLevelMstAccess = new SkillLevelMstAccess ();
            // Returns the exp field of the record that the skill level master gives for this
            // level.
            SkillLevelMstRecord skillLevelMstRecord = skillLevelMstAccess.GetExpByLevel (level);

            return skillLevelMstRecord.exp;
        }

        public static Dictionary<int, UnitLevelMstRecord> GetUnitLevelDataByRarity(int rarity)
        {
            UnitLevelMstAccess unitLevelMstAccess = new UnitLevelMstAccess ();
            List<UnitLevelMstRecord> unitLevelMst = unitLevelMstAccess.GetUnitLevelByRarity (rarity);

            // Keyed by level so GetUnitExpData can index it directly. If two records share a
            // level, the later one wins.
            Dictionary<int, UnitLevelMstRecord> unitLevelMstRecord = new Dictionary<int, UnitLevelMstRecord>();

            foreach (UnitLevelMstRecord record in unitLevelMst)
            {
                unitLevelMstRecord [record.level] = record;
            }

            return unitLevelMstRecord;
        }

        /// <summary>
        /// Gives the fill ratio of currentVal between the previous and next thresholds. Example:
        /// current 150, prev 100 and next 200 give 50 / 100 = 0.5. The result is not clamped, so a
        /// value outside the range gives a ratio below 0 or above 1.
        /// </summary>
        public static float GetSlideBarRatio(int currentVal, int prevVal, int nextVal)
        {
            // Equal thresholds would divide by zero, so the bar shows empty instead.
            if(prevVal == nextVal)
            {
                return 0.0f;
            }
            else
            {
                return (float)(currentVal - prevVal) / (float)(nextVal - prevVal);
            }
        }

        /// <summary>
        /// Returns the exp stored for the level below, which is the lower bound for the bar.
        /// Example: level 5 reads the record for this rarity and level 4.
        /// </summary>
        public static int GetPrevUnitExp(int rarity, int level)
        {
            int previousUnitLevel = level - 1;

            // Level 1 and below have no previous record, so 0 is returned without a query.
            if (previousUnitLevel <= 0) {
                return 0;
            }

            UnitLevelMstAccess unitLevelMstAccess = new UnitLevelMstAccess ();
            return unitLevelMstAccess.GetExpByRarityLevel(rarity, previousUnitLevel).exp;
        }

        public static int GetNeedExpCurrentLevel(int rarity, int level)
        {
            // Unlike GetPrevUnitExp, this queries the current level itself and has no shortcut for
            // level 1.
            UnitLevelMstAccess unitLevelMstAccess = new UnitLevelMstAccess ();
            IEnumerable<UnitLevelMstRecord> unitExpCurrent = unitLevelMstAccess.GetUnitNeedMaxExp(rarity, level);
            // Only the first record of the query result is used.
            UnitLevelMstRecord unitExpCurrentData = unitExpCurrent.FirstOrDefault ();
            return unitExpCurrentData.exp;
        }

        /// <summary>
        /// Same rule as GetPrevUnitExp, but against the skill level master, which is not split by
        /// rarity.
        /// </summary>
        public static int GetPrevSkillExp(int level)
        {
            int previousSkillLevel = level - 1;

            if (previousSkillLevel <= 0) {
                return 0;
            }

            SkillLevelMstAccess skillLevelMstAccess = new SkillLevelMstAccess ();
            return skillLevelMstAccess.GetExpByLevel( previousSkillLevel).exp;
        }

        public static int GetNeedSkillExpCurrentLevel(int level)
        {
            SkillLevelMstAccess skillLevelMstAccess = new SkillLevelMstAccess ();
            IEnumerable<SkillLevelMstRecord> skillExpCurrent = skillLevelMstAccess.GetSkillNeedMaxExp(level);
            // Only the first record of the query result is used.
            SkillLevelMstRecord skillExpCurrentData = skillExpCurrent.FirstOrDefault ();
            return skillExpCurrentData.exp;
        }

		/// <summary>
		/// 選択中のユニットの★数を取得します
		/// </summary>
		/// <returns>The unit rarity.</returns>
		/// <param name="rarity">Rarity.</param>
		public static int GetUnitRarity(int rarity)
		{
			// Integer division by 10 drops the form digit. Example: 50 gives 5, while 61, 62 and
			// 63 all give 6.
			return rarity / SelectUnitMax;
		}

		/// <summary>
		/// ユニットパラメータを取得します
		/// </summary>
		/// <returns>The unit parameter.</returns>
		/// <param name="minParam">Minimum parameter.</param>
		/// <param name="minLevel">Minimum level.</param>
		/// <param name="currentLevel">Current level.</param>
		/// <param name="precision">Precision.</param>
		public static float GetUnitParam(float minParam, int minLevel, int currentLevel, int precision)
		{
            // Adds one percent of minParam for each level above minLevel, then rounds to precision
            // decimal places by scaling with 10^precision. Example: minParam 12.3, minLevel 1,
            // level 6 and precision 1 give 12.3 + 0.123 × 5 = 12.915, which scales to 129.15,
            // rounds to 129 and returns 12.9.
            return Mathf.Round((minParam + (minParam / 100f) * (currentLevel - minLevel)) * Mathf.Pow(10, precision)) / Mathf.Pow(10, precision);
		}

		/// <summary>
		/// ユニットの攻撃力を取得します
		/// </summary>
		/// <returns>The unit attack parameter.</returns>
		/// <param name="minParam">Minimum parameter.</param>
		/// <param name="minLevel">Minimum level.</param>
		/// <param name="currentLevel">Current level.</param>
		public static int GetUnitAttackParam(float minParam, int minLevel, int currentLevel)
		{
			// Precision 0 rounds to a whole number before the cast, so the cast does not cut off a
			// fraction. Example: 200 at minLevel 1 and level 11 gives 200 + 2 × 10 = 220.
			return (int)GetUnitParam (minParam, minLevel, currentLevel, 0);
		}

		/// <summary>
		/// ユニットの防御力を取得します
		/// </summary>
		/// <returns>The unit defense parameter.</returns>
		/// <param name="minParam">Minimum parameter.</param>
		/// <param name="minLevel">Minimum level.</param>
		/// <param name="currentLevel">Current level.</param>
		public static int GetUnitDefenseParam(float minParam, int minLevel, int currentLevel)
		{
			// Same formula and rounding as the attack value.
			return (int)GetUnitParam (minParam, minLevel, currentLevel, 0);
		}

		/// <summary>
		/// ユニットのパワーを取得します
		/// </summary>
		/// <returns>The unit power parameter.</returns>
		/// <param name="minParam">Minimum parameter.</param>
		/// <param name="minLevel">Minimum level.</param>
		/// <param name="currentLevel">Current level.</param>
		public static float GetUnitPowerParam(float minParam, int minLevel, int currentLevel)
		{
			// Power keeps one decimal place and stays a float.
			return GetUnitParam (minParam, minLevel, currentLevel, 1);
		}

        /// <summary>
        /// 強化ユニット＆素材ユニットのデータを指定したリストに追加していきます
        /// </summary>
        /// <param name="dataList">Data list.</param>
        /// <param name="baseList">Base list.</param>
        public static void createCacheList<T>(List<T> dataList, List<T> baseList)
        {
            // Appends in order without clearing dataList first, so calling this twice with the
            // same base list duplicates the entries.
            foreach (T data in baseList) {
                dataList.Add (data);
            }
        }

        /// <summary>
        /// UnitIconButtonModelの情報からUnitDetailPopup表示用のデータ作成処理
        /// </summary>
        /// <returns>The unit detail data.</returns>
        /// <param name="baseUnitModel">Base unit model.</param>
        /// <param name="unitDetailDesplay">Unit detail desplay.</param>
        public static PopupUnitDetail.UnitDetailData GetUnitDetailData(UnitIconButtonModel baseUnitModel, UnitDetailDesplay unitDetailDesplay, UnitDetailLayoutType layoutType = UnitDetailLayoutType.Normal){
            
            // UpdateUnitDetailData fills the status fields. The lines after it add what it leaves
            // unset: the title, the animator, the model list and the display mode.
            PopupUnitDetail.UnitDetailData unitDetailData = UpdateUnitDetailData(baseUnitModel, unitDetailDesplay, layoutType);
            unitDetailData.strTitle		= GetUnitDetailTitle(baseUnitModel.UnitMst);
            // The animator controller is loaded from Resources under the path held by
            // ViewElementEintity and then instantiated, so the popup gets its own copy.
            unitDetailData.animModel	= UnityEngine.Object.Instantiate(Resources.Load(RalvizoSingletonMonoBehaviour<ViewElementEintity>.Instance.strUnitAnimatorPath + "Animator125", typeof(RuntimeAnimatorController))) as RuntimeAnimatorController;
            unitDetailData.unitIconButtonModelList = baseUnitModel.unitIconButtonModelList;
            unitDetailData.desplay = unitDetailDesplay;
            
            //ユニットのリソースデータを取得
            SetUnitResourceData (unitDetailData, baseUnitModel);

            return unitDetailData;
        }

        /// <summary>
        /// UnitIconButtonModelの情報からUnitDetailPopup表示用のデータを更新する処理
        /// </summary>
        /// <returns>The unit detail data.</returns>
        /// <param name="baseUnitModel">Base unit model.</param>
        /// <param name="unitDetailDesplay">Unit detail desplay.</param>
        public static PopupUnitDetail.UnitDetailData UpdateUnitDetailData(UnitIconButtonModel baseUnitModel, UnitDetailDesplay unitDetailDesplay, UnitDetailLayoutType layoutType = UnitDetailLayoutType.Normal)
        {
            // Each call builds a new data object, so an update replaces the previous popup data
            // instead of editing it.
            PopupUnitDetail.UnitDetailData unitDetailData = new PopupUnitDetail.UnitDetailData ();
            
            //->データの呼び出し・加工処理
            UnitStatusModel unitStatusModel = new UnitStatusModel ();
			UnitStatusData unitData = null;
            // Mix reads UserUnitData without a null check, so it needs a model that carries user
            // data.
            if (unitDetailDesplay == UnitDetailDesplay.Mix) {
                unitStatusModel.Initialize (baseUnitModel.UserUnitData.userUnitDataId, baseUnitModel.UnitMst.unitMstId);
            }
            else if (baseUnitModel.UserUnitData != null) {
                // Friend and Battle layouts pass the record itself; other layouts initialize from
                // the user unit id.
                if (layoutType == UnitDetailLayoutType.Friend || layoutType == UnitDetailLayoutType.Battle) {
                    unitStatusModel.Initialize (baseUnitModel.UserUnitData);
                }
                else {
                    unitStatusModel.Initialize (baseUnitModel.UserUnitData.userUnitDataId);
                }
            }
            else {
                // Without user data, only the master id is available.
                unitStatusModel.Initialize(baseUnitModel.UnitMst.unitMstId);
            }
			// The same display mode is used here and again in ChangeParameter below.
			unitData = unitStatusModel.GetUnitData (unitDetailDesplay);

            //public変数格納処理
            unitDetailData.userUnitDataId       = unitData.userUnitDataId;

            unitDetailData.layoutType           = layoutType;

            //ステータスメインデータ
            unitDetailData.iStarNum             = unitData.starNum;
            unitDetailData.iStarMaxNum          = unitData.starMaxNum;
            unitDetailData.iElement             = unitData.element;
            unitDetailData.iSkillId             = unitData.skillId;
            unitDetailData.strUnitName          = unitData.unitName;
            // Caps are converted to strings here; the current level string is set later in
            // ChangeParameter.
            unitDetailData.strUnitMaxLv         = unitData.levelMax.ToString ();
            unitDetailData.strType              = unitData.type;
            unitDetailData.strJump              = unitData.jump.ToString ();
            unitDetailData.strAbility1Name      = unitData.abilityName1;
            unitDetailData.strAbility1Info      = unitData.abilityInfo1;
            unitDetailData.strAbility2Name      = unitData.abilityName2;
            unitDetailData.strAbility2Info      = unitData.abilityInfo2;
            unitDetailData.strSkillName         = unitData.skillName;
            unitDetailData.strSkillInfo         = unitData.skillInfo;
            unitDetailData.strSkillMaxLv        = unitData.skillLevelMax.ToString ();

            //ステータスサブデータ
            unitDetailData.isFavorite       = unitData.favorite;
            unitDetailData.isSelection      = unitData.selection;
            unitDetailData.strUnitFlaver    = unitData.flaver;
            unitDetailData.strUnitComment   = unitData.comment;
            unitDetailData.strCV            = unitData.cv;

            //画像データ
            unitDetailData.spriteRareFrameImage         = unitData.rareFrameImage;
            unitDetailData.spriteElementIconImage       = unitData.elementIconImage;
            // The icon sprite and the 3D model come from the button model, not from the status
            // data.
            unitDetailData.spriteUnitIconImage          = baseUnitModel.unitIconSprite;

            unitDetailData.objUnitModelPrefab           = baseUnitModel.unit3DModel;
            
            //ボイスデータ生成
            unitDetailData.unitVoiceList                = UnitLogic.GetUnitVoiceList (baseUnitModel);

            //パラメーター生成
            ChangeParameter (unitDetailData, unitDetailDesplay, unitData, unitStatusModel.UnitMst, baseUnitModel.UserUnitData);

            //ユニット進化モデルのバージョン切替
            CheckModelEvolution (baseUnitModel);

            // Before this return, CheckModelEvolution has already changed the material of
            // baseUnitModel.unit3DModel. The call therefore affects the shown model as well as
            // building the data.
            return unitDetailData;
        }

		/// <summary>
		/// Fills the level, stat and skill strings for the display mode. Init and Mix show the
		/// minimum stats, Current shows the current stats, and Max shows the maximums. The bonus
		/// caps always come from the master. Any other mode leaves these fields untouched. The same
		/// object is returned, so callers may ignore the result.
		/// </summary>
		public static PopupUnitDetail.UnitDetailData ChangeParameter(PopupUnitDetail.UnitDetailData unitData, UnitDetailDesplay unitDetailDesplay, UnitStatusData unitStatusData, UnitMstRecord unitMstRecord, UserUnitDataRecord userUnitDataRecord)
		{
			// Init and Mix fill the same fields from the same sources: the minimum stats together
			// with the current level and the current skill values.
			if (unitDetailDesplay == UnitDetailDesplay.Init) {
                
                //ステータスメインデータ
                unitData.strUnitLv          = unitStatusData.level.ToString();

                //-> Status
                unitData.iDef               = unitStatusData.defenseMin;
                unitData.iDefTas            = unitStatusData.defenseTas;
                unitData.iDefTasMax         = unitMstRecord.additionalDefenseMax;
                    
                unitData.iAtk               = unitStatusData.attackMin;
                unitData.iAtkTas            = unitStatusData.attackTas;
                unitData.iAtkTasMax         = unitMstRecord.additionalAttackMax;

                unitData.fPow               = unitStatusData.powerMin;
                unitData.fPowTas            = unitStatusData.powerTas;
                unitData.fPowTasMax         = unitMstRecord.additionalPowerMax;

                unitData.strSkillLv         = unitStatusData.skillLevel.ToString();
                unitData.strSkillExp        = unitStatusData.skillExp.ToString();
                unitData.strSkillAtk        = unitStatusData.skillAtk.ToString();
                unitData.strSkillPow        = unitStatusData.skillPow.ToString();
                unitData.strSkillCoolTime   = unitStatusData.skillCoolTime.ToString();
                //<-
			}
			else if (unitDetailDesplay == UnitDetailDesplay.Current)
            {

                //ステータスメインデータ
                unitData.strUnitLv          = unitStatusData.level.ToString();

                //-> Status
                unitData.iDef               = unitStatusData.defense;
                // Current mode shows the current stats, with the bonus and cap sources the same as
                // in Init.
                unitData.iDefTas            = unitStatusData.defenseTas;
                unitData.iDefTasMax         = unitMstRecord.additionalDefenseMax;
                    
                unitData.iAtk               = unitStatusData.attack;
                unitData.iAtkTas            = unitStatusData.attackTas;
                unitData.iAtkTasMax         = unitMstRecord.additionalAttackMax;

                unitData.fPow               = unitStatusData.power;
                unitData.fPowTas            = unitStatusData.powerTas;
                unitData.fPowTasMax         = unitMstRecord.additionalPowerMax;

                unitData.strSkillLv         = unitStatusData.skillLevel.ToString();
                unitData.strSkillExp        = unitStatusData.skillExp.ToString();
                unitData.strSkillAtk        = unitStatusData.skillAtk.ToString();
                unitData.strSkillPow        = unitStatusData.skillPow.ToString();
                unitData.strSkillCoolTime   = unitStatusData.skillCoolTime.ToString();
                //<-
			}
			else if (unitDetailDesplay == UnitDetailDesplay.Max)
            {

                //ステータスメインデータ
                unitData.strUnitLv          = unitStatusData.levelMax.ToString();

                //-> Status
                unitData.iDef               = unitStatusData.defenseMax;
                // In Max mode the bonus values use the status data's maximums, while the cap
                // fields still come from the master.
                unitData.iDefTas            = unitStatusData.defenseTasMax;
                unitData.iDefTasMax         = unitMstRecord.additionalDefenseMax;
                    
                unitData.iAtk               = unitStatusData.attackMax;
                unitData.iAtkTas            = unitStatusData.attackTasMax;
                unitData.iAtkTasMax         = unitMstRecord.additionalAttackMax;

                unitData.fPow               = unitStatusData.powerMax;
                unitData.fPowTas            = unitStatusData.powerTasMax;
                unitData.fPowTasMax         = unitMstRecord.additionalPowerMax;

                unitData.strSkillLv         = unitStatusData.skillLevelMax.ToString();
                // There is no maximum skill exp field, so Max mode shows the current skill exp.
                unitData.strSkillExp        = unitStatusData.skillExp.ToString();
                unitData.strSkillAtk        = unitStatusData.skillAtkMax.ToString();
                unitData.strSkillPow        = unitStatusData.skillPowMax.ToString();
                unitData.strSkillCoolTime   = unitStatusData.skillCoolTimeMax.ToString();
                //<-
			}
            else if (unitDetailDesplay == UnitDetailDesplay.Mix)
            {
                //ステータスメインデータ
                unitData.strUnitLv          = unitStatusData.level.ToString();

                //-> Status
                unitData.iDef               = unitStatusData.defenseMin;
                unitData.iDefTas            = unitStatusData.defenseTas;
                unitData.iDefTasMax         = unitMstRecord.additionalDefenseMax;
                    
                unitData.iAtk               = unitStatusData.attackMin;
                unitData.iAtkTas            = unitStatusData.attackTas;
                unitData.iAtkTasMax         = unitMstRecord.additionalAttackMax;

                unitData.fPow               = unitStatusData.powerMin;
                unitData.fPowTas            = unitStatusData.powerTas;
                unitData.fPowTasMax         = unitMstRecord.additionalPowerMax;

                unitData.strSkillLv         = unitStatusData.skillLevel.ToString();
                unitData.strSkillExp        = unitStatusData.skillExp.ToString();
                unitData.strSkillAtk        = unitStatusData.skillAtk.ToString();
                unitData.strSkillPow        = unitStatusData.skillPow.ToString();
                unitData.strSkillCoolTime   = unitStatusData.skillCoolTime.ToString();
                //<-
            }
            return unitData;
        }

        public static void SetUnitResourceData(PopupUnitDetail.UnitDetailData unitData, UnitIconButtonModel baseUnitModel)
        {
            //base unit model
            if (baseUnitModel.unitStandSprite != null)
            {
                // A stand sprite on the model itself takes priority; the list is then ignored and
                // index 0 is the default. If neither branch applies, nothing is set.
                unitData.spriteUnitStandImage   = baseUnitModel.unitStandSprite;
                unitData.defaultUnitNo          = 0;
            }
            //all unit model
            else if (baseUnitModel.unitIconButtonModelList != null) {
                // spriteArrayUnitStandImage must already hold at least as many slots as the list
                // has entries before its first null.
                int unitModelCounter = 0;
                foreach (UnitIconButtonModel model in baseUnitModel.unitIconButtonModelList) {
                    if (model == null) {
                        // The first null entry ends the scan, so entries after it are never
                        // copied.
                        break;
                    }

                    if (model.UnitMst.unitMstId == baseUnitModel.UnitMst.unitMstId) {
                        // If several entries share the base unitMstId, the last one sets the
                        // index. With no match, defaultUnitNo keeps its previous value.
                        unitData.defaultUnitNo = unitModelCounter;
                    }

                    unitData.spriteArrayUnitStandImage [unitModelCounter] = model.unitStandSprite;
                    ++unitModelCounter;
                }
            }
        }
        
        /// <summary>
        /// ★5、★6覚醒進化のユニットモデルのバージョン切替処理
        /// </summary>
        /// <param name="baseUnitModel">Base unit model.</param>
        public static void CheckModelEvolution(UnitIconButtonModel baseUnitModel)
        {
            // Units shown without a 3D model skip the shader change.
            if (baseUnitModel.unit3DModel == null) {
                return;
            }

            bool EvoBool50 = false;
            bool EvoBool61 = false;
            
            // Only rarity codes 50 and 61 pick an evolution look. Every other code, including 62
            // and 63, leads to value 0, and this method never passes both flags as true.
            if (baseUnitModel.UnitMst.rarity == 50) {
                EvoBool50 = true;
                
            } else if (baseUnitModel.UnitMst.rarity == 61) {
                EvoBool61 = true;
                
            }
            
            SetModelEvolutionVersion(baseUnitModel.unit3DModel.transform, EvoBool50, EvoBool61);
        }
        
        /// <summary>
        /// ★5、★6覚醒進化のユニットモデルのバージョン切替処理
        /// </summary>
        /// <param name="transModel">Trans model.</param>
        /// <param name="isActiveEvo50">If set to <c>true</c> is active evo50.</param>
        /// <param name="isActiveEvo61">If set to <c>true</c> is active evo61.</param>
        public static void SetModelEvolutionVersion(Transform transModel, bool isActiveEvo50, bool isActiveEvo61)
        {
            // Only the first skinned mesh renderer's material is changed; other renderers under
            // the model keep their value.
            SkinnedMeshRenderer[] _renderers = transModel.GetComponentsInChildren<SkinnedMeshRenderer>();
            
            if (_renderers.Length == 0) {
                return;
            }
            
            // Renderer.material gives this renderer its own material instance, so the change does
            // not reach the shared material asset.
            Material unitModelMat = _renderers[0].material;
            
            // The mapping is: neither flag gives 0, only isActiveEvo50 gives 1, and only
            // isActiveEvo61 gives 2. With both flags true, nothing is written and the material
            // keeps its previous _Evolution value.
            if (!isActiveEvo50 && !isActiveEvo61) {
                
                unitModelMat.SetInt("_Evolution", 0);
                
            } else if (isActiveEvo50 && !isActiveEvo61) {
                
                unitModelMat.SetInt("_Evolution", 1);
                
            } else {
                
                if (!isActiveEvo50) {
                    if (isActiveEvo61) {
                        unitModelMat.SetInt("_Evolution", 2);
                    }
                }
            }
        }
        
        /// <summary>
        /// ボイスのデータリストを生成して返却
        /// </summary>
        /// <returns>The unit voice list.</returns>
        /// <param name="baseUnitModel">Base unit model.</param>
        public static List<UnitVoiceMstRecord> GetUnitVoiceList(UnitIconButtonModel baseUnitModel)
        {
            //ボイスセットマスタの取得
            UnitVoiceSetMstAccess uvsAccess = new UnitVoiceSetMstAccess();
            // The set records of voice group 1 supply the voice ids, and this list's order is the
            // order passed to the second query.
            List<UnitVoiceSetMstRecord> uvsRecordList = uvsAccess.GetDataByUnitVoiceGroupId(1);
            List<int> uvsIdList = new List<int>();
            foreach(UnitVoiceSetMstRecord data in uvsRecordList){
                uvsIdList.Add(data.unitVoiceMstId);
            }
            
            //IDを元にユニットのボイスを取得
            UnitVoiceMstAccess uvmAccess = new UnitVoiceMstAccess();
            // The order of the returned list, and whether any ids are missing from it, depend on
            // GetDataListByUnitVoiceMstIds.
            List<UnitVoiceMstRecord> unitVoiceList = uvmAccess.GetDataListByUnitVoiceMstIds(uvsIdList.ToArray());
            return unitVoiceList;
        }

        public static Sprite GetSpriteElementIconImage(int element)
        {
            Sprite elementSprite = null;

            // A zero or negative element gives no sprite.
            if (element <= 0) {
                elementSprite = null;
            } else if (element == (int)ElementType.None) {
                elementSprite = RalvizoSingletonMonoBehaviour<ViewElementEintity>.Instance.spriteListElementIcon [0];
            } else {
                elementSprite = RalvizoSingletonMonoBehaviour<ViewElementEintity>.Instance.spriteListElementIcon [element];
            }

            return elementSprite;
        }

        /// <summary>
        /// DeakStatus表示用のユニットデータをUnitDeckMainDataから取得します
        /// </summary>
        /// <returns>The unit deck data.</returns>
        /// <param name="unitDeckMainData">Unit deck main data.</param>
        public static BattleEntryDeckStatus.DeckStatus GetUnitDeckData(UnitDeck.UnitDeckMainData unitDeckMainData)
        {
			BattleEntryDeckStatus.DeckStatus unitStatus = new BattleEntryDeckStatus.DeckStatus ();            
            
            // A missing entry or an empty deck slot returns a default status, so callers always
            // get an object back.
            if (unitDeckMainData == null || unitDeckMainData.userUnitDataRecord == null) {
                return unitStatus;
            }
            
            unitStatus.iDef                     = unitDeckMainData.iDef;
            unitStatus.iDefMax                  = unitDeckMainData.iDefMax;
            unitStatus.iDefSub1                 = unitDeckMainData.iDefSub1;
            unitStatus.iDefSubMax1              = unitDeckMainData.iDefSubMax1;
            unitStatus.iDefSub2                 = unitDeckMainData.iDefSub2;
            unitStatus.iDefSubMax2              = unitDeckMainData.iDefSubMax2;
                
            unitStatus.iAtk                     = unitDeckMainData.iAtk;
            unitStatus.iAtkMax                  = unitDeckMainData.iAtkMax;
            unitStatus.iAtkSub1                 = unitDeckMainData.iAtkSub1;
            unitStatus.iAtkSubMax1              = unitDeckMainData.iAtkSubMax1;
            unitStatus.iAtkSub2                 = unitDeckMainData.iAtkSub2;
            unitStatus.iAtkSubMax2              = unitDeckMainData.iAtkSubMax2;
                
            unitStatus.fPow                     = unitDeckMainData.fPow;
            unitStatus.fPowMax                  = unitDeckMainData.fPowMax;
            unitStatus.fPowSub1                 = unitDeckMainData.fPowSub1;
            unitStatus.fPowSubMax1              = unitDeckMainData.fPowSubMax1;
            unitStatus.fPowSub2                 = unitDeckMainData.fPowSub2;
            unitStatus.fPowSubMax2              = unitDeckMainData.fPowSubMax2;
                
            //アビリティ　メイン
            unitStatus.strAbility1              = unitDeckMainData.abilityName1;
            unitStatus.strAbility1Explanation   = unitDeckMainData.ability1Explanation;
            unitStatus.strAbility2              = unitDeckMainData.abilityName2;
            unitStatus.strAbility2Explanation   = unitDeckMainData.ability2Explanation;
                
            //スキル
            unitStatus.strSkill                 = unitDeckMainData.skillName;
            unitStatus.strSkillLvMain           = unitDeckMainData.strSkillLvMain;
            unitStatus.strSkillLvSub            = unitDeckMainData.strSkillLvSub;
            
            unitStatus.strSkillAtk              = unitDeckMainData.strSkillAtk;
            unitStatus.strSkillPow              = unitDeckMainData.strSkillPow;
            unitStatus.strSkillCoolTime         = unitDeckMainData.strSkillCoolTime;
                
            // Once userUnitDataRecord is present, unitMstRecord is read without a null check.
            unitStatus.strJump                  = unitDeckMainData.unitMstRecord.jumpType.ToString();
            unitStatus.spriteSkill              = unitDeckMainData.spriteSkill;
            unitStatus.strSkillExplanation      = unitDeckMainData.strSkillExplanation;
            
            //メインユニットサブユニット
            unitStatus.isMainUnit               = unitDeckMainData.IsMainUnit ();
            
            // An absent sub unit shows an empty name and explanation instead of throwing.
            unitStatus.strAbilitySub1           = unitDeckMainData.subUnit1 != null ? unitDeckMainData.subUnit1.unitAbilityData.abilityName : string.Empty;
            unitStatus.strAbilityExplanationSub1 = unitDeckMainData.subUnit1 != null ? unitDeckMainData.subUnit1.unitAbilityData.description : string.Empty;
            
            unitStatus.strAbilitySub2           = unitDeckMainData.subUnit2 != null ? unitDeckMainData.subUnit2.unitAbilityData.abilityName : string.Empty;
            unitStatus.strAbilityExplanationSub2 = unitDeckMainData.subUnit2 != null ? unitDeckMainData.subUnit2.unitAbilityData.description : string.Empty;

            unitStatus.isAbilityMain            = unitDeckMainData.isAbilityMain;
            unitStatus.isAbilitySub1            = unitDeckMainData.isAbilitySub1;
            unitStatus.isAbilitySub2            = unitDeckMainData.isAbilitySub2;
            
            return unitStatus;
        }

        /// <summary>
        /// DeckStatus表示用のユニットデータをUnitDeckMainDataから取得します
        /// </summary>
        /// <returns>The unit deck simple data.</returns>
        /// <param name="unitDeckMainData">Unit deck main data.</param>
        public static UnitDeckStatus.DeckStatus GetUnitDeckSimpleData(UnitDeck.UnitDeckMainData unitDeckMainData)
        {
            UnitDeckStatus.DeckStatus unitStatus = new UnitDeckStatus.DeckStatus ();            
            
            // Same empty-slot rule as GetUnitDeckData. This variant leaves out the ability texts
            // and the skill attack, power and cool time, and adds the element and skill bonuses.
            if (unitDeckMainData == null || unitDeckMainData.userUnitDataRecord == null) {
                return unitStatus;
            }
            
            unitStatus.iDef                     = unitDeckMainData.iDef;
            unitStatus.iDefMax                  = unitDeckMainData.iDefMax;
            unitStatus.iDefSub1                 = unitDeckMainData.iDefSub1;
            unitStatus.iDefSubMax1              = unitDeckMainData.iDefSubMax1;
            unitStatus.iDefSub2                 = unitDeckMainData.iDefSub2;
            unitStatus.iDefSubMax2              = unitDeckMainData.iDefSubMax2;
            
            unitStatus.iAtk                     = unitDeckMainData.iAtk;
            unitStatus.iAtkMax                  = unitDeckMainData.iAtkMax;
            unitStatus.iAtkSub1                 = unitDeckMainData.iAtkSub1;
            unitStatus.iAtkSubMax1              = unitDeckMainData.iAtkSubMax1;
            unitStatus.iAtkSub2                 = unitDeckMainData.iAtkSub2;
            unitStatus.iAtkSubMax2              = unitDeckMainData.iAtkSubMax2;
            
            unitStatus.fPow                     = unitDeckMainData.fPow;
            unitStatus.fPowMax                  = unitDeckMainData.fPowMax;
            unitStatus.fPowSub1                 = unitDeckMainData.fPowSub1;
            unitStatus.fPowSubMax1              = unitDeckMainData.fPowSubMax1;
            unitStatus.fPowSub2                 = unitDeckMainData.fPowSub2;
            unitStatus.fPowSubMax2              = unitDeckMainData.fPowSubMax2;
            
            //スキル
            unitStatus.strSkillLvMain           = unitDeckMainData.strSkillLvMain;
            unitStatus.strSkillLvSub            = unitDeckMainData.strSkillLvSub;
            
            unitStatus.strJump                  = unitDeckMainData.unitMstRecord.jumpType.ToString();
            unitStatus.spriteSkill              = unitDeckMainData.spriteSkill;
            unitStatus.strSkillExplanation      = unitDeckMainData.strSkillExplanation;
            
            //メインユニットサブユニット
            unitStatus.isMainUnit               = unitDeckMainData.IsMainUnit ();
            
            //追加アビリティ
            unitStatus.elementBonus1            = unitDeckMainData.elementBonus1;
            unitStatus.elementBonus2            = unitDeckMainData.elementBonus2;
            unitStatus.skillBonus1              = unitDeckMainData.skillBonus1;
            unitStatus.skillBonus2              = unitDeckMainData.skillBonus2;
            return unitStatus;
        }

        /// <summary>
        /// グレーアウト対象をコントロールする
        /// </summary>
        /// <param name="iconObj">Icon object.</param>
        /// <param name="isActive">If set to <c>true</c> is active.</param>
        public static void SetUnitIconGrayOut(GameObject iconObj, bool isActive)
        {
            // White when isActive is false, which restores the normal look; gray at 0.6 per
            // channel with full alpha when isActive is true.
            Color changeColor = Color.white;

            if (isActive) {
                changeColor = new Color (0.600f, 0.600f, 0.600f, 1.000f);
            } 
            
            // GetComponentsInChildren without includeInactive skips inactive children, so children
            // that are inactive now keep their old color. The results include the root itself,
            // which is why it is skipped first.
            foreach (Image image in iconObj.transform.GetComponentsInChildren<Image>()) {
                
                //生成オブジェクトと子オブジェクトが同じなら飛ばす
                if (image.gameObject.Equals(iconObj)) {
                    continue;
                }

                // The name checks are case-sensitive substring matches, so any image whose name
                // merely contains Badge, Main, Sub, ImageRock or ImageSelection keeps its color.
                if (image.name.Contains("Badge") || image.name.Contains("Main") || image.name.Contains("Sub") || image.name.Contains("ImageRock") || image.name.Contains("ImageSelection")) {
                    continue;
                }
                
                image.color = changeColor;
            }

            foreach (Text text in iconObj.transform.GetComponentsInChildren<Text>()) {
                                                                
                //生成オブジェクトと子オブジェクトが同じなら飛ばす
                if (text.gameObject.Equals(iconObj)) {
                    continue;
                }
                
                // For texts, the Badge, Main and Sub checks look at the parent's name, so all text
                // under such an object is skipped, while the skill text names are checked on the
                // text itself. The parent exists here because the root's own Text was skipped
                // above.
                if (text.transform.parent.name.Contains("Badge") || text.transform.parent.name.Contains("Main") || text.transform.parent.name.Contains("Sub") || text.transform.name.Contains("TextSkillWhite") || text.transform.name.Contains("TextSkillRed")) {
                    continue;
                }
                
                text.color = changeColor;
            }
        }

        public static string GetUnitDetailTitle(UnitMstRecord unitMstRecord)
        {
            string strTitle = string.Empty;
            
            // Any rarity code not listed returns an empty string.
            switch(unitMstRecord.rarity){
            case 20: strTitle		= Lorroren.Localize.T.Get().GetString("★2の最大値です");	break;
            case 30: strTitle		= Lorroren.Localize.T.Get().GetString("★3の最大値です");	break;
            case 40: strTitle		= Lorroren.Localize.T.Get().GetString("★4の最大値です");	break;
            case 50: strTitle		= Lorroren.Localize.T.Get().GetString("★5の最大値です");	break;
            case 61: strTitle		= Lorroren.Localize.T.Get().GetString("★6覚醒進化の最大値です");	break;
            case 62: 
            case 63: strTitle       = Lorroren.Localize.T.Get().GetString("★6転生進化の最大値です");	break;
            }
            
            return strTitle;
        }
        
        public static UnitExpData GetUnitExpData(UserUnitDataRecord newUserUnitDataRecord, int unitExp)
        {
            UnitMstAccess umAccess = new UnitMstAccess ();
            UnitMstRecord UnitMstRecord = umAccess.GetDataByUnitMstId (newUserUnitDataRecord.unitMstId);
            
            // Level records for the unit's rarity, keyed by level, are indexed below from the
            // current level upward.
            Dictionary<int, UnitLevelMstRecord> UnitLevelMstRecords = GetUnitLevelDataByRarity(UnitMstRecord.rarity);
            int level = newUserUnitDataRecord.unitLevel;
            
            // Walks up from the current level, spending the given exp on each level's record.
            // Example: start level 3, maxLevel 5, level 3 exp 100, level 4 exp 150 and unitExp
            // 180. Level 3 leaves 80; level 4 would leave -70, so 80 is restored and the result is
            // level 4.
            for(int i = newUserUnitDataRecord.unitLevel; i <= UnitMstRecord.maxLevel; i++)
            {
                // Reaching maxLevel stops the walk and zeroes the remainder, so a unit already at
                // its cap stays there. A unitLevel above maxLevel skips the loop and keeps its
                // level.
                if (i == UnitMstRecord.maxLevel) {
                    unitExp = 0;
                    level = UnitMstRecord.maxLevel;
                    break;
                }

                // Going negative means the remaining exp cannot complete this level.
                unitExp -= UnitLevelMstRecords [i].exp;

                if (unitExp < 0)
                {
                    unitExp += UnitLevelMstRecords [i].exp;
                    level = i;
                    break;
                }
            }

            // Only level is written; the leftover unitExp is not stored in the result.
            UnitExpData expData = new UnitExpData ();
            expData.level = level;
            
            return expData;
        }

        /// <summary>
        /// ユニットソートタイプ毎の表示文言を切り替える
        /// </summary>
        /// <returns>The unit icon status.</returns>
        /// <param name="unitIconButtonModel">Unit icon button model.</param>
        /// <param name="type">Type.</param>
        public static string GetUnitIconStatus(UnitIconButtonModel unitIconButtonModel, SortColumnTypeForUnit type)
        {
            String strWord = string.Empty;
            
            switch(type) {
            case SortColumnTypeForUnit.Atk:
                // Atk, Def and Pow show the base value plus the additional bonus and read
                // UserUnitData without a null check; Jump reads only the master.
                int atk = unitIconButtonModel.UserUnitData.unitAttack + unitIconButtonModel.UserUnitData.additionalAttack;
                strWord = atk.ToString();
                break;
            case SortColumnTypeForUnit.Def:
                int def = unitIconButtonModel.UserUnitData.unitDefense + unitIconButtonModel.UserUnitData.additionalDefense;
                strWord = def.ToString();
                break;
            case SortColumnTypeForUnit.Pow:
                strWord = (unitIconButtonModel.UserUnitData.unitPower + unitIconButtonModel.UserUnitData.additionalPower).ToString();
                break;
            case SortColumnTypeForUnit.Level:
                strWord = ("Lv." + unitIconButtonModel.UserUnitData.unitLevel.ToString());
                break;
            case SortColumnTypeForUnit.Jump:
                strWord = unitIconButtonModel.UnitMst.jumpType.ToString();
                break;
            // Sort types not listed return an empty string.
            default :
                break;
            }
            
            return strWord;
        }

		/// <summary>
		/// 渡されたUnitIconButtonModelにアビリティ情報を格納する
		/// </summary>
		/// <returns>The ability data unit model.</returns>
		/// <param name="unitModelList">Unit model list.</param>
		public static void SetAbilityDataUnitModel(List<UnitIconButtonModel> unitModelList)
		{
			List<int> unitMstIdList = new List<int>();

			//ユニットマスタIDを格納
			foreach (UnitIconButtonModel model in unitModelList) {
				// Collects each unitMstId once, so the ability query below gets no duplicates.
				if (!unitMstIdList.Contains(model.UnitMst.unitMstId))
				{
					unitMstIdList.Add(model.UnitMst.unitMstId);
				}
			}

			//ユニットのアビリティを格納する
			UnitAbilitySetMstDataAccess uasmAccess = new UnitAbilitySetMstDataAccess();
			List<UnitAbilityTrapDurabilityMstRecord> trapList = uasmAccess.GetAllListTrapDurability();
			// ToDictionary throws ArgumentException if two trap records share an abilityMstId.
			Dictionary<int, UnitAbilityTrapDurabilityMstRecord> trapDic = trapList.ToDictionary(r => r.abilityMstId);


			//アビリティ格納用リスト
			List<UnitAbilitySetMstRecord> abilityRecordList = uasmAccess.GetAbilityDataListByUnitMstId (unitMstIdList);

			foreach (UnitIconButtonModel model in unitModelList) {
				// The slot index restarts at 0 for each model, including repeated models of the
				// same unit.
				int counter = 0;
				// Each model's abilities are ordered by unitAbilitySetMstId, and that order fixes
				// the slot index passed to SetTrapData and SetAbilityData.
				IEnumerable<UnitAbilitySetMstRecord> eunumAbilityRecord = abilityRecordList.Where(w => w.unitMstId == model.UnitMst.unitMstId);
				List<UnitAbilitySetMstRecord> abilityRecord = eunumAbilityRecord.OrderBy(o => o.unitAbilitySetMstId).ToList();

				foreach (UnitAbilitySetMstRecord ability in abilityRecord) {
					if (ability.abilityType == (int)AbilityType.TrapDurability) {
						// A TrapDurability ability without a trap record throws
						// KeyNotFoundException. Other ability types store trap type 0 in their
						// slot.
						var trap = trapDic[ability.abilityMstId];
						model.SetTrapData(counter, trap.trapType);
					} else {
						model.SetTrapData(counter, 0);
					}
					
					model.SetAbilityData(counter, ability.abilityType);

					++counter;
				}
			}
		}

        /// <summary>
        /// Gets the user unit data from detail data.
        /// 
        /// ステータスを算出するため、ランダムで決定されるアビリティIDのみ
        /// 算出する。
        /// その他の情報は、詳細情報に包含されているので、コピーする
        /// </summary>
        /// <returns>The user unit data from detail data.</returns>
        /// <param name="unitDetailDataRecord">Unit detail data record.</param>
        public static UserUnitDataRecord GetUserUnitDataFromDetailData(UnitDetailDataRecord unitDetailDataRecord)
        {
            // Copies each listed field one by one, including unitAbilitySetMstId as it is stored
            // in the detail record. Fields of UserUnitDataRecord that are not listed keep their
            // defaults.
            UserUnitDataRecord userUnitDataRecord = new UserUnitDataRecord ();

            userUnitDataRecord.userUnitDataId   = unitDetailDataRecord.userUnitDataId;
            userUnitDataRecord.unitMstId        = unitDetailDataRecord.unitMstId;
            userUnitDataRecord.userId           = unitDetailDataRecord.userId;
            userUnitDataRecord.unitLevel        = unitDetailDataRecord.unitLevel;
            userUnitDataRecord.unitLevelExp     = unitDetailDataRecord.unitLevelExp;
            userUnitDataRecord.skillLevel       = unitDetailDataRecord.skillLevel;
            userUnitDataRecord.skillLevelExp    = unitDetailDataRecord.skillLevelExp;
            userUnitDataRecord.unitAttack       = unitDetailDataRecord.unitAttack;
            userUnitDataRecord.unitDefense      = unitDetailDataRecord.unitDefense;
            userUnitDataRecord.unitPower        = unitDetailDataRecord.unitPower;
            userUnitDataRecord.skillAttack      = unitDetailDataRecord.skillAttack;
            userUnitDataRecord.skillPower       = unitDetailDataRecord.skillPower;
            userUnitDataRecord.skillCoolTime    = unitDetailDataRecord.skillCoolTime;
            userUnitDataRecord.additionalAttack = unitDetailDataRecord.additionalAttack;
            userUnitDataRecord.additionalDefense = unitDetailDataRecord.additionalDefense;
            userUnitDataRecord.additionalPower  = unitDetailDataRecord.additionalPower;
            userUnitDataRecord.unitAbilitySetMstId = unitDetailDataRecord.unitAbilitySetMstId;

            return userUnitDataRecord;
        }
        
		/// <summary>
		/// Sets the unit merge achievement.
		/// </summary>
		/// <param name="mergeCount">Merge count.</param>
		public static void SetUnitMergeAchievement(int mergeCount)
        {
			// The checks are independent, so every threshold at or below mergeCount reports on
			// each call. Example: 60 reports the 5, 25 and 50 entries, each with
			// AchievementLogic.PROGRESS.
			if (mergeCount >= 5) {
				SocialUtility.Instance.ReportProgress("YOUR_ACHIEVEMENT_ID_MIX_5", AchievementLogic.PROGRESS);
			}

			if (mergeCount >= 25) {
				SocialUtility.Instance.ReportProgress("YOUR_ACHIEVEMENT_ID_MIX_25", AchievementLogic.PROGRESS);
			}
      
			if (mergeCount >= 50) {
				SocialUtility.Instance.ReportProgress("YOUR_ACHIEVEMENT_ID_MIX_50", AchievementLogic.PROGRESS);
			}
      
			if (mergeCount >= 100) {
				SocialUtility.Instance.ReportProgress("YOUR_ACHIEVEMENT_ID_MIX_100", AchievementLogic.PROGRESS);
			}

			if (mergeCount >= 150) {
				SocialUtility.Instance.ReportProgress("YOUR_ACHIEVEMENT_ID_MIX_150", AchievementLogic.PROGRESS);
			}
        }
    }
}
