/*
 * Builds the in-memory view of a player's unit decks, each made of one main unit and up to two sub
 * units, from deck main and sub records, user unit records (read through a shared static cache)
 * and master tables. setDeckSettingOverData fills UnitDeckList in deckNo order. For each deck it
 * runs SetMainUnitData, then the sub setters, then setAbilityActive and recalcSkillParameter,
 * because each step reads fields the one before it wrote. Initialize pads the list to ten entries,
 * InitializeBattleTop does not, and the three-id Initialize overload builds a single entry. The
 * GetMyUnitModelList overloads turn entries into three-slot icon model arrays.
 */
using System.Collections.Generic;
using Lorroren;
using System.Linq;
using UnityEngine;

namespace Ralvizo
{
    /// <summary>
    /// Owns UnitDeckList and one instance of each data access it reads through. Each public
    /// initializer clears the list first, so the list is always rebuilt rather than merged.
    /// </summary>
    public class UnitDeck
    {
        #region 構造体

        // デッキメイン
        public class UnitDeckMainData
        {
            #region property

            // 防御力
            public int iDef
            {
                // The value stored by SetMainUnitData: the user record's base defense plus its
                // additional defense, or 0 when no user record was found.
                get { return mainUnitDef; }
            }
            public int iDefMax
            {
                get
                {
                    // Cap computed from the master record alone: UnitLogic.GetUnitDefenseParam is
                    // called with the master's minimum defense, level 1 and the master's max
                    // level, and the master's additionalDefenseMax is added. There is no null
                    // check on unitMstRecord, so this is only usable on entries whose master
                    // record was set.
                    return UnitLogic.GetUnitDefenseParam(unitMstRecord.minDefense,
                        1, unitMstRecord.maxLevel) + unitMstRecord.additionalDefenseMax;
                }
            }
            public int iDefSub1
            {
                get
                {
                    // Sub-slot getters return 0 whenever that slot is empty, so callers can sum
                    // the main and both subs without checking which slots are filled.
                    if (isSubUnit1() == false)
                    {
                        return 0;
                    }
                    // raiseDef1 only grows inside SetSubUnitData1, and only when both the main and
                    // the sub have master records. Otherwise it keeps its default 0.
                    return raiseDef1;
                }
            }
            public int iDefSubMax1
            {
                get
                {
                    if (isSubUnit1() == false)
                    {
                        return 0;
                    }
                    // A sub slot's cap is a third of the main's cap using integer division, e.g.
                    // an iDefMax of 100 gives 33 and 101 also gives 33.
                    return iDefMax / 3;
                }
            }
            public int iDefSub2
            {
                get
                {
                    if (isSubUnit2() == false)
                    {
                        return 0;
                    }
                    // Same rule as slot 1, backed by raiseDef2, which only SetSubUnitData2 raises.
                    return raiseDef2;
                }
            }
            public int iDefSubMax2
            {
                get
                {
                    if (isSubUnit2() == false)
                    {
                        return 0;
                    }
                    return iDefMax / 3;
                }
            }
            
            // 攻撃力
            public int iAtk
            {
                // Base attack plus additional attack from the user record, or 0 without one, as
                // written by SetMainUnitData.
                get { return mainUnitAtk; }
            }
            public int iAtkMax
            {
                get
                {
                    // Same formula as iDefMax using the attack parameters, so it too needs
                    // unitMstRecord to be set.
                    return UnitLogic.GetUnitAttackParam(unitMstRecord.minAttack,
                        1, unitMstRecord.maxLevel) + unitMstRecord.additionalAttackMax;
                }
            }
            public int iAtkSub1
            {
                get
                {
                    if (isSubUnit1() == false)
                    {
                        return 0;
                    }
                    // raiseAtk1 holds the rounded attack raise added by SetSubUnitData1.
                    return raiseAtk1;
                }
            }
            public int iAtkSubMax1
            {
                get
                {
                    if (isSubUnit1() == false)
                    {
                        return 0;
                    }
                    // Integer third of the attack cap, e.g. an iAtkMax of 250 gives 83.
                    return iAtkMax / 3;
                }
            }
            public int iAtkSub2
            {
                get
                {
                    if (isSubUnit2() == false)
                    {
                        return 0;
                    }
                    return raiseAtk2;
                }
            }
            public int iAtkSubMax2
            {
                get
                {
                    if (isSubUnit2() == false)
                    {
                        return 0;
                    }
                    return iAtkMax / 3;
                }
            }
            
            // パワー
            public float fPow
            {
                // Power is kept as a float from the start: the user record's base plus additional
                // power, or 0 without one.
                get { return mainUnitPow; }
            }
            public float fPowMax
            {
                get
                {
                    // Same shape as the attack and defense caps, but the sum stays a float.
                    return UnitLogic.GetUnitPowerParam(unitMstRecord.minPower,
                        1, unitMstRecord.maxLevel) + unitMstRecord.additionalPowerMax;
                }
            }
            public float fPowSub1
            {
                get
                {
                    if (isSubUnit1() == false)
                    {
                        return 0f;
                    }
                    // raisePow1 is accumulated without rounding, unlike the attack and defense
                    // raises, so it can carry a fraction.
                    return raisePow1;
                }
            }
            public float fPowSubMax1
            {
                get
                {
                    if (isSubUnit1() == false)
                    {
                        return 0;
                    }
                    // The cast truncates the float third toward zero before it is returned as a
                    // float, e.g. an fPowMax of 10.0 gives 3.0, not 3.33.
                    return (int)(fPowMax / 3f);
                }
            }
            public float fPowSub2
            {
                get
                {
                    if (isSubUnit2() == false)
                    {
                        return 0f;
                    }
                    // raisePow2 is accumulated by SetSubUnitData2 in the same unrounded way as
                    // raisePow1.
                    return raisePow2;
                }
            }
            public float fPowSubMax2
            {
                get
                {
                    if (isSubUnit2() == false)
                    {
                        return 0;
                    }
                    return (int)(fPowMax / 3f);
                }
            }
            
            #endregion

            // ユーザーユニットデータ
            public UserUnitDataRecord userUnitDataRecord;
            // ユニットマスタデータ
            public UnitMstRecord unitMstRecord;
            // サブユニット１
            public UnitDeckSubData subUnit1;
            // サブユニット２
            public UnitDeckSubData subUnit2;
            // ユニットメイン攻撃力
            public int mainUnitAtk;
            // ユニットメイン防御力
            public int mainUnitDef;
            // ユニットメインパワー
            public float mainUnitPow;
            // サブ攻撃力上昇値１
            public int raiseAtk1;
            // サブ防御力上昇値１
            public int raiseDef1;
            // サブパワー上昇値１
            public float raisePow1;
            // サブ攻撃力上昇値２
            public int raiseAtk2;
            // サブ防御力上昇値２
            public int raiseDef2;
            // サブパワー上昇値２
            public float raisePow2;
            // アビリティ名１
            public string abilityName1;
            // アビリティ説明１
            public string ability1Explanation;
            // アビリティ比較数値１
            public float abilityCompareValue1;
            // アビリティ比較タイプ１
            public int abilityCompareType1;
            // アビリティ名2
            public string abilityName2;
            // アビリティ説明２
            public string ability2Explanation;
            // アビリティタイプ
            public int abilityType;
            // アビリティマスタID
            public int abilityMstId;
            // スキルID
            public int skillId;
            // スキル名
            public string skillName;
            // デッキ番号
            public int deckNo;
            // スキルレベル（メイン）
            public int strSkillLvMain;
            // スキルレベル（サブ）
            public int strSkillLvSub;
            // スキル攻撃力
            public string strSkillAtk;
            // スキルパワー
            public string strSkillPow;
            // スキル冷却時間
            public string strSkillCoolTime;
            // スキル説明
            public string strSkillExplanation;
            // スキル画像
            public Sprite spriteSkill;
            // 属性一致1
            public bool elementBonus1;
            // 属性一致2
            public bool elementBonus2;
            // スキル一致1
            public bool skillBonus1;
            // スキル一致2
            public bool skillBonus2;
            // アビリティ発動判定 メイン
            public bool isAbilityMain;
            // アビリティ発動判定 サブ1
            public bool isAbilitySub1;
            // アビリティ発動判定 サブ2
            public bool isAbilitySub2;
            
            // データがあるか
            public bool IsMainUnit()
            {
                // True only if a user unit record was loaded. Padding entries from
                // setDeckNotSettingData and entries built with a main id of 0 return false.
                if (userUnitDataRecord == null)
                {
                    return false;
                }
                return true;
            }
            // サブユニット１が設定されているか
            public bool isSubUnit1()
            {
                // subUnit1 is assigned only after SetSubUnitData1 has found a user record and
                // filled unitAbilityData, so a non-null slot implies both are set.
                if (subUnit1 == null)
                {
                    return false;
                }
                return true;
            }
            // サブユニット２が設定されているか
            public bool isSubUnit2()
            {
                // Same guarantee for subUnit2, which only SetSubUnitData2 assigns.
                if (subUnit2 == null)
                {
                    return false;
                }
                return true;
            }
            // デッキに保存されているか
            public bool IsUnitDeck()
            {
                // The main-unit check must come first, because the next test dereferences
                // userUnitDataRecord. An entry counts only when the record exists and its
                // userUnitDataId is nonzero.
                if (IsMainUnit() == false)
                {
                    return false;
                }

                if (userUnitDataRecord.userUnitDataId == 0)
                {
                    return false;
                }
                return true;
            }
        }
        // デッキサブ
        public class UnitDeckSubData
        {
            // ユーザーユニットデータ
            public UserUnitDataRecord userUnitDataRecord;
            // ユニットマスタデータ
            public UnitMstRecord unitMstRecord;
            // アビリティ効果
            public UnitLogic.UnitAbilityData unitAbilityData;

        }
        #endregion

        #region メンバー変数

        // デッキメインデータアクセス
        public UnitDeckMainDataAccess unitDeckMainDataAccess = new UnitDeckMainDataAccess();
        // デッキサブデータアクセス
        public UnitDeckSubDataAccess unitDeckSubDataAccess = new UnitDeckSubDataAccess();
        // ユーザーユニットデータアクセス
        public UserUnitDataAccess userUnitDataAccess = new UserUnitDataAccess();
        // ユニットマスタアクセス
        public UnitMstAccess unitMstAccess = new UnitMstAccess();
        // ユニットスキルアクセス
        public UnitSkillMstAccess unitSkillMst = new UnitSkillMstAccess();
        // ユニットアビリティアクセス
        public UnitAbilitySetMstDataAccess unitAbilitySetMstDataAccess = new UnitAbilitySetMstDataAccess();

        #endregion

        // ユニットデッキリスト
        public List<UnitDeckMainData> UnitDeckList = new List<UnitDeckMainData>();

        // 初期化(ユニットデッキ保存)
        public void Initialize()
        {
            // ユニットデッキ保存処理
            setDeckSettingOverData();
            // ユニットデッキ未保存処理
            setDeckNotSettingData();
        }
        
        // 初期化(バトルトップ)
        public void InitializeBattleTop()
        {
            // ユニットデッキ保存処理
            setDeckSettingOverData();
        }

        // ユニットデッキ保存処理
        private void setDeckSettingOverData()
        {
            // ユニットデッキリストMainデータ取得
            List<UnitDeckMainDataRecord> unitDeckMainList = unitDeckMainDataAccess.GetUnitDeckMainDataByUserId();
            
            // ユニットスキルマスタKey取得
            var unitSkillMstList = unitSkillMst.GetAllDataKeyUnitSkillMstId();

            // リストクリア
            UnitDeckList.Clear();
            // デッキメインデータ回数分処理
            foreach (UnitDeckMainDataRecord unitDeckMainRecord in
                unitDeckMainList.OrderBy(o => o.deckNo))
            {
                // ユニットデッキリストSubデータ取得
                List<UnitDeckSubDataRecord> unitDeckSubList =
                    unitDeckSubDataAccess.GetUnitDeckSubDataByMainId(unitDeckMainRecord.unitDeckMainDataId);
                
                // ユニットデッキデータ作成
                var unitMainData = new UnitDeckMainData();
                // Slots start empty and become non-null only if the matching sub setter finds a
                // user record. The main entry is filled before either sub setter runs.
                unitMainData.subUnit1 = null;
                unitMainData.subUnit2 = null;
                
                // デッキ番号登録
                unitMainData.deckNo = unitDeckMainRecord.deckNo;
                // メインデータ登録
                SetMainUnitData(unitMainData, unitDeckMainRecord.userUnitDataId);
                
                //// サブデータ登録 ////
                // サブ1
                UnitDeckSubDataRecord su1 =
                    unitDeckSubList.Where(w => w.subNo == 1).FirstOrDefault();
                // Sub records are matched by subNo 1 and 2. If several share a number, only the
                // first one counts. A missing record, or an id of 0 or less, leaves the slot null.
                if (su1 != null && su1.userUnitDataId > 0)
                {
                    // This runs after SetMainUnitData on purpose: the sub setter compares the
                    // sub's skill with the main's skillId and skips all raises when the main's
                    // unitMstRecord is null.
                    SetSubUnitData1(unitMainData, su1.userUnitDataId);
                }
                // サブ2
                var su2 = unitDeckSubList.Where(w => w.subNo == 2).FirstOrDefault();
                // Once both slots are resolved, setAbilityActive can read each sub's
                // unitAbilityData, and recalcSkillParameter can read strSkillLvSub, which the sub
                // setters may have just increased.
                if (su2 != null && su2.userUnitDataId > 0)
                {
                    SetSubUnitData2(unitMainData, su2.userUnitDataId);
                }

                // アビリティ発動判定
                setAbilityActive(unitMainData);

                // スキルパラメーター再計算
                recalcSkillParameter(unitMainData, unitSkillMstList);
                
                // リスト追加
                UnitDeckList.Add(unitMainData);
            }
        }

        // スキルパラメーター再計算
        private void recalcSkillParameter(
            UnitDeckMainData unitMainData,
            Dictionary<int, UnitSkillMstRecord> skillMstList)
        {
            // ユニットデータなしは終了
            if (unitMainData.unitMstRecord == null)
            {
                // Entries without a master record, such as a saved deck whose main id is 0, keep
                // the empty skill strings written by SetMainUnitData.
                return;
            }

            // ユーザーユニットデータレコードは
            // スキル計算対象のみでよい
            var unitUserUnitData = new BattleUserUnitDataRecord();
            // Only skillLevel is filled on this throwaway battle record. The effective level is
            // the main's own level plus the bonus levels added by subs with the same skill, e.g. 5
            // plus a bonus of 3 gives 8.
            unitUserUnitData.skillLevel =
                unitMainData.strSkillLvMain +
                unitMainData.strSkillLvSub;
            // The dictionary indexer needs the main's unitSkillMstId to be a key in the prefetched
            // skill master map. A missing key throws KeyNotFoundException.
            UnitSkillMstRecord unitSkillMst =
                skillMstList[unitMainData.unitMstRecord.unitSkillMstId];
            
            // 攻撃力
            unitMainData.strSkillAtk =
                BattleCalcLogic.GetSkillParamAttack(
                    unitUserUnitData, unitSkillMst).ToString();
            
            // パワー
            unitMainData.strSkillPow =
                BattleCalcLogic.GetSkillParamPower(
                    unitUserUnitData, unitSkillMst).ToString();
            
            // 冷却時間
            unitMainData.strSkillCoolTime =
                BattleCalcLogic.GetSkillParamCoolTime(
                    unitUserUnitData, unitSkillMst).ToString();
        }

        // ユニットデッキ未保存処理
        private void setDeckNotSettingData()
        {
            // 10 - リスト数分処理
            var notSettingLoopCount = 10 - UnitDeckList.Count;
            // Pads UnitDeckList to ten entries. If ten or more decks were loaded, the count is
            // zero or negative and nothing is added. Padding entries keep deckNo 0 and default
            // stats, so IsMainUnit is false for them.
            for(int i=0; i<notSettingLoopCount; i++)
            {
                UnitDeckMainData unitMainData = new UnitDeckMainData();
                unitMainData.userUnitDataRecord = null;
                unitMainData.unitMstRecord = null;
                unitMainData.subUnit1 = null;
                unitMainData.subUnit2 = null;
                UnitDeckList.Add(unitMainData);
            }
        }
        
        // バトルトップ画面表示用初期化
        public void Initialize(
            long mainUserUnitDataId,
            long subUserUnitDataId1,
            long subUserUnitDataId2)
        {
            // Replaces the list with a single entry built from the given ids. setAbilityActive and
            // recalcSkillParameter are not run here, so the ability flags stay false, the skill
            // attack, power and cool-time strings stay empty, and deckNo stays 0.
            UnitDeckList.Clear();

            // メインデータ登録
            var unitMainData = new UnitDeckMainData();
            unitMainData.subUnit1 = null;
            unitMainData.subUnit2 = null;
            // A main id of 0 gives an entry with no user or master record. Sub ids of 0 or less
            // are skipped below, and a positive sub id still adds no stat raise when the main has
            // no master record.
            SetMainUnitData(unitMainData, mainUserUnitDataId);
            
            // サブデータ登録
            if (subUserUnitDataId1 > 0)
            {
                SetSubUnitData1(unitMainData, subUserUnitDataId1);
            }
            if (subUserUnitDataId2 > 0)
            {
                SetSubUnitData2(unitMainData, subUserUnitDataId2);
            }
            
            // リスト追加
            UnitDeckList.Add(unitMainData);
        }

        #region データ取得

        // ユーザーユニットデータからキャッシュからレコード取得
        private UserUnitDataRecord GetCachedUserUnitData(long userUnitDataId)
        {
            // The cache is the static UnitDataCacheEntity.userUnitDataDic, so it is shared by
            // every UnitDeck instance rather than owned by this one.
            if (UnitDataCacheEntity.userUnitDataDic.ContainsKey(userUnitDataId))
            {
                // キャッシュがあったらそちらを返す
                return UnitDataCacheEntity.userUnitDataDic[userUnitDataId];
            }

            // DBからデータ取得（低頻度の呼び出し想定のため）
            UserUnitDataRecord unitGetData =
                userUnitDataAccess.GetUserUnitData(userUnitDataId);
            
            // キャッシュに登録
            UnitDataCacheEntity.userUnitDataDic.Add(userUnitDataId, unitGetData);
            // Whatever the access returns is stored under the id, including a null result. Later
            // requests for the same id are then answered from the cache without another database
            // read.
            return unitGetData;
        }

        // メインユニット値をセット
        private void SetMainUnitData(UnitDeckMainData unitMainData, long userUnitDataId)
        {
            //// ユーザーユニットデータ
            unitMainData.userUnitDataRecord =
                (userUnitDataId == 0) ? null : GetCachedUserUnitData(userUnitDataId);
            
            //// ユニットマスタ
            unitMainData.unitMstRecord =
                (unitMainData.userUnitDataRecord == null) ? null :
                    unitMstAccess.GetDataByUnitMstId(
                        unitMainData.userUnitDataRecord.unitMstId);
                        
            //// 攻撃力
            unitMainData.mainUnitAtk =
                (unitMainData.userUnitDataRecord != null) ?
                    unitMainData.userUnitDataRecord.unitAttack +
                        unitMainData.userUnitDataRecord.additionalAttack : 0;
            
            //// 防御力
            unitMainData.mainUnitDef =
                (unitMainData.userUnitDataRecord != null) ?
                    unitMainData.userUnitDataRecord.unitDefense +
                        unitMainData.userUnitDataRecord.additionalDefense : 0;
            
            //// パワー
            unitMainData.mainUnitPow =
                (unitMainData.userUnitDataRecord != null) ?
                    unitMainData.userUnitDataRecord.unitPower +
                        unitMainData.userUnitDataRecord.additionalPower : 0;
            
            //// アビリティ
            unitMainData.abilityName1 = string.Empty;
            // Every display field gets a defined default before the master lookup. An entry
            // without a master record therefore ends with empty strings, zeros and false flags.
            unitMainData.ability1Explanation = string.Empty;
            unitMainData.abilityCompareValue1 = 0;
            unitMainData.abilityCompareType1 = 0;
            unitMainData.abilityName2 = string.Empty;
            unitMainData.ability2Explanation = string.Empty;
            unitMainData.abilityType = 0;
            unitMainData.abilityMstId = 0;
            
            //// SKILL
            unitMainData.skillId = 0;
            unitMainData.skillName = string.Empty;
            
            // スキルレベル
            unitMainData.strSkillLvMain =
                unitMainData.userUnitDataRecord != null ?
                    unitMainData.userUnitDataRecord.skillLevel : 1;
            // Without a user record the main skill level defaults to 1. The sub bonus starts at 0
            // and is raised only by the sub setters, which run after this method.
            unitMainData.strSkillLvSub = 0;

            // スキル計算
            unitMainData.strSkillAtk = string.Empty;
            unitMainData.strSkillPow = string.Empty;
            unitMainData.strSkillCoolTime = string.Empty;

            // スキル画像
            unitMainData.spriteSkill = null;

            // 属性一致
            unitMainData.elementBonus1 = false;
            unitMainData.skillBonus1 = false;
            unitMainData.elementBonus2 = false;
            unitMainData.skillBonus2 = false;
            
            unitMainData.isAbilityMain = false;
            unitMainData.isAbilitySub1 = false;
            unitMainData.isAbilitySub2 = false;

            // Master-driven fields are filled only inside this branch. userUnitDataRecord is
            // non-null here, because unitMstRecord is only looked up when a user record was found.
            if (unitMainData.unitMstRecord != null)
            {
                // The ability list is read at index 0 for the main ability (name, description,
                // compare value and type, ability type and id) and at index 1 for the second
                // ability's name and description, so it needs at least two entries.
                var unitAbilityData = unitAbilitySetMstDataAccess.GetUnitAbilityData(
                    unitMainData.unitMstRecord.unitMstId);

                // メインアビリティ取得
                unitMainData.abilityName1 = unitAbilityData[0].abilityName;
                unitMainData.ability1Explanation = unitAbilityData[0].description;
                unitMainData.abilityCompareValue1 = unitAbilityData[0].compareValue;
                unitMainData.abilityCompareType1 = unitAbilityData[0].compareType;

                // サブアビリティ取得
                unitMainData.abilityName2 = unitAbilityData[1].abilityName;
                unitMainData.ability2Explanation = unitAbilityData[1].description;

                //アビリティタイプ取得
                unitMainData.abilityType = unitAbilityData[0].abilityType;
                unitMainData.abilityMstId = unitAbilityData[0].abilityMstId;

                // ユーザーユニットデータレコードは
                // スキル計算対象のみでよい
                var unitUserUnitData = new BattleUserUnitDataRecord();
                unitUserUnitData.skillLevel = unitMainData.userUnitDataRecord.skillLevel;

                // スキル効果
                UnitSkillMstRecord unitSkill =
                    unitSkillMst.GetDataByUnitSkillMstId(unitMainData.unitMstRecord.unitSkillMstId);
                
                // ID
                unitMainData.skillId = unitSkill.skillId;

                // スキル名
                unitMainData.skillName = unitSkill.skillName;
                
                // スキル画像
                unitMainData.spriteSkill =
                    RalvizoSingletonMonoBehaviour<ViewElementEintity>.Instance
                        .spriteListSkillIcon[unitSkill.skillId]
                        .spriteSkillElement[unitMainData.unitMstRecord.element];

                // スキル説明文
                unitMainData.strSkillExplanation =
                    unitSkill.skillDescription;
            }
        }

        // サブ１
        private void SetSubUnitData1(UnitDeckMainData unitMainData, long userUnitDataId)
        {
            // ==========
            // 【サブ】セット
            // ==========
            var subUnit = new UnitDeckSubData();

            //// ユーザーユニットレコード
            subUnit.userUnitDataRecord =
                (userUnitDataId <= 0) ? null : GetCachedUserUnitData(userUnitDataId);

            //// ユニットマスタレコード
            subUnit.unitMstRecord =
                (subUnit.userUnitDataRecord == null) ? null :
                    unitMstAccess.GetDataByUnitMstId(
                        subUnit.userUnitDataRecord.unitMstId);
            
            // Without a user record the method returns before subUnit1 is assigned, so the slot
            // stays null and every slot-1 value on the main stays 0.
            if (subUnit.userUnitDataRecord == null)
            {
                return;
            }
            //// ユニット数値加算用 
            var ability = unitAbilitySetMstDataAccess.GetUnitAbilityData(
                subUnit.userUnitDataRecord.unitMstId );
            // Only the sub's first ability entry is kept. setAbilityActive later reads its
            // abilityType, compareType and compareValue.
            subUnit.unitAbilityData = ability[0];

            // 登録
            unitMainData.subUnit1 = subUnit;

            // メインユニットがある場合のみ以後の処理
            if (subUnit.unitMstRecord != null &&
                unitMainData.unitMstRecord != null)
            {
                // Each raise is the sub's base plus additional value times
                // UnitLogic.UpStatusSubParameter; attack and defense go through Mathf.RoundToInt.
                // For a factor of 0.1 and a sub attack of 1200 + 34, the raise is 123.4, stored as
                // 123. Fresh entries start at 0, so the += gives just this raise.
                float raiseValue = UnitLogic.UpStatusSubParameter;

                // 攻撃力
                unitMainData.raiseAtk1 +=
                    Mathf.RoundToInt(
                        (subUnit.userUnitDataRecord.unitAttack +
                        subUnit.userUnitDataRecord.additionalAttack) * raiseValue);
                
                // 防御力
                unitMainData.raiseDef1 +=
                    Mathf.RoundToInt(
                        (subUnit.userUnitDataRecord.unitDefense +
                        subUnit.userUnitDataRecord.additionalDefense) * raiseValue);
                
                // パワー
                unitMainData.raisePow1 +=
                    (subUnit.userUnitDataRecord.unitPower +
                    subUnit.userUnitDataRecord.additionalPower) * raiseValue;

                // The sub's skill record is fetched only to compare its skillId with the main's
                // skillId set in SetMainUnitData.
                UnitSkillMstRecord unitSkillMst =
                    this.unitSkillMst.GetDataByUnitSkillMstId(
                        subUnit.unitMstRecord.unitSkillMstId);

                // スキル
                if (unitMainData.skillId == unitSkillMst.skillId)
                {
                    // スキル強化はデータ基礎とは異なるためここで計算
                    var lv =
                        Mathf.FloorToInt(subUnit.userUnitDataRecord.skillLevel * UnitLogic.UpSkillLvSameSubUnit)
                        + 1;
                    
                    // A matching skill adds floor(sub skill level ×
                    // UnitLogic.UpSkillLvSameSubUnit) + 1 to strSkillLvSub. For a factor of 0.5
                    // and a sub at level 5, that is floor(2.5) + 1 = 3.
                    unitMainData.strSkillLvSub += lv;
                    // The slot-1 bonus flag is set only when the added level is positive.
                    unitMainData.skillBonus1 = lv > 0 ? true : false;
                }
            }
        }

        // サブ２
        private void SetSubUnitData2(UnitDeckMainData unitMainData, long userUnitDataId)
        {
            // ==========
            // 【サブ】セット
            // ==========
            var subUnit = new UnitDeckSubData();

            //// ユーザーユニットレコード
            subUnit.userUnitDataRecord =
                (userUnitDataId <= 0) ? null : GetCachedUserUnitData(userUnitDataId);

            //// ユニットマスタレコード
            subUnit.unitMstRecord =
                (subUnit.userUnitDataRecord == null) ? null :
                    unitMstAccess.GetDataByUnitMstId(
                        subUnit.userUnitDataRecord.unitMstId);

            // Mirrors SetSubUnitData1 but writes the slot-2 fields: subUnit2, raiseAtk2,
            // raiseDef2, raisePow2 and skillBonus2. An early return here leaves subUnit2 null.
            if (subUnit.userUnitDataRecord == null)
            {
                return;
            }
            //// ユニット数値加算用 
            var ability = unitAbilitySetMstDataAccess.GetUnitAbilityData(
                subUnit.userUnitDataRecord.unitMstId );
            // As for slot 1, only the first ability entry is kept for the later ability
            // comparison.
            subUnit.unitAbilityData = ability[0];
            
            // 登録
            unitMainData.subUnit2 = subUnit;
            
            // メインユニットがある場合のみ以後の処理
            if (subUnit.unitMstRecord != null &&
                unitMainData.unitMstRecord != null)
            {
                // Same rounding and factor as slot 1, applied to the second sub's stats.
                float raiseValue = UnitLogic.UpStatusSubParameter;

                // 攻撃力
                unitMainData.raiseAtk2 +=
                    Mathf.RoundToInt(
                        (subUnit.userUnitDataRecord.unitAttack +
                        subUnit.userUnitDataRecord.additionalAttack) * raiseValue);
                
                // 防御力
                unitMainData.raiseDef2 +=
                    Mathf.RoundToInt(
                        (subUnit.userUnitDataRecord.unitDefense +
                        subUnit.userUnitDataRecord.additionalDefense) * raiseValue);
                
                // パワー
                unitMainData.raisePow2 +=
                    (subUnit.userUnitDataRecord.unitPower +
                    subUnit.userUnitDataRecord.additionalPower) * raiseValue;

                // スキル
                UnitSkillMstRecord unitSkillMst =
                    this.unitSkillMst.GetDataByUnitSkillMstId(
                        subUnit.unitMstRecord.unitSkillMstId);
                // strSkillLvSub is shared with slot 1, so matching bonuses stack, e.g. 3 from sub
                // 1 and 2 from sub 2 give 5.
                if (unitMainData.skillId == unitSkillMst.skillId)
                {
                    // スキル強化はデータ基礎とは異なるためここで計算
                    var lv =
                        Mathf.FloorToInt(subUnit.userUnitDataRecord.skillLevel * UnitLogic.UpSkillLvSameSubUnit)
                        + 1;
                    
                    // This adds to whatever slot 1 already placed in strSkillLvSub.
                    unitMainData.strSkillLvSub += lv;
                    unitMainData.skillBonus2 = lv > 0 ? true : false;
                }
            }
        }
        #endregion

        // デッキデータ取得（デッキ番号で）
        public UnitDeckMainData GetMainDeckData(int deckNo)
        {
            // Returns the first entry with the given deck number, or null if none matches. Padding
            // entries all carry deckNo 0, so a lookup for 0 can return one of them.
            return UnitDeckList.Where(o => o.deckNo == deckNo).FirstOrDefault();
        }

        // カレントデッキ専用Data取得
        public UnitDeckMainData GetCurrentMainDeckData()
        {
            UnitDeckActiveAccess unitDeckActiveAccess = new UnitDeckActiveAccess();
            // The active deck number comes from a fresh UnitDeckActiveAccess. It only finds an
            // entry if UnitDeckList was built by an initializer that loads the saved decks.
            int deckNo = unitDeckActiveAccess.GetUnitDeckData().deckNo;
            return GetMainDeckData(deckNo);
        }

        // メインデータからユニットIcon用Data取得等
        public UnitIconButtonModel[] GetMyUnitModelList(
            UnitDeckMainData deckData)
        {
            // 返却用配列
            UnitIconButtonModel[] returnModelArray = new UnitIconButtonModel[3];

            // Model作成
            UnitIconButtonModel mainData = new UnitIconButtonModel();
            // Each model gets the empty-value rarity and disabled clicks before Initialize. A
            // model is placed in the array only when its unit exists, so an absent slot is null,
            // not an empty model.
            mainData.rarity = Const.EmptyValueIcon;
            mainData.buttonClickFlg = false;

            // メイン設定
            if (deckData.userUnitDataRecord != null &&
                deckData.userUnitDataRecord != null) {
                mainData.Initialize(deckData.userUnitDataRecord.userUnitDataId);
                returnModelArray[0] = mainData;
            }

            // サブ１作成
            UnitIconButtonModel sub1 = new UnitIconButtonModel();
            sub1.rarity = (Const.EmptyValueIcon);
            sub1.buttonClickFlg = (false);

            // サブ1設定
            if (deckData.subUnit1 != null &&
                deckData.subUnit1.userUnitDataRecord != null) {
                sub1.Initialize(deckData.subUnit1.userUnitDataRecord.userUnitDataId);
                // Slot 1 is filled only when sub 1 exists with a user record, matching the
                // null-slot rule for the main.
                returnModelArray[1] = sub1;
            }

            // サブ２作成
            UnitIconButtonModel sub2 = new UnitIconButtonModel();
            sub2.rarity = (Const.EmptyValueIcon);
            sub2.buttonClickFlg = (false);
            // サブ2設定
            if (deckData.subUnit2 != null &&
                deckData.subUnit2.userUnitDataRecord != null)
            {
                sub2.Initialize(deckData.subUnit2.userUnitDataRecord.userUnitDataId);
                returnModelArray[2] = sub2;
            }
            // Slot 0 is the main and slots 1 and 2 are the subs; callers must handle null slots.
            return returnModelArray;
        }

        // メインデッキユニットリストからボタン用テキストなど取得用
        public List<UnitIconButtonModel[]> GetMyUnitModelList(List<UnitDeckMainData> UnitDeckList)
        {
            // The parameter shadows the UnitDeckList field, so this converts whatever list is
            // passed in, not necessarily the instance's own list.
            List<UnitIconButtonModel[]> returnList = new List<UnitIconButtonModel[]>();
            foreach (UnitDeckMainData item in UnitDeckList)
            {
                // 返却用配列
                UnitIconButtonModel[] returnModelArray = new UnitIconButtonModel[3];

                // ユニットデータないならNULLで作成
                if (item == null)
                {
                    // A null entry still yields a three-slot array of nulls, keeping the returned
                    // list index-aligned with the input.
                    returnList.Add(returnModelArray);
                    continue;
                }

                // Model作成
                UnitIconButtonModel mainData = new UnitIconButtonModel();
                mainData.rarity = (Const.EmptyValueIcon);
                mainData.buttonClickFlg = (false);
                // Unlike the single-deck overload, this one also clears friendClickFlg on each
                // model it creates.
                mainData.friendClickFlg = (false);

                // メイン設定
                if (item.userUnitDataRecord != null &&
                    item.userUnitDataRecord != null)
                {
                    mainData.Initialize(item.userUnitDataRecord.userUnitDataId);
                    returnModelArray[0] = mainData;
                }

                // サブ１作成
                UnitIconButtonModel sub1 = new UnitIconButtonModel();
                sub1.rarity = Const.EmptyValueIcon;
                sub1.buttonClickFlg = (false);
                sub1.friendClickFlg = (false);

                // サブ1設定
                if (item.subUnit1 != null &&
                    item.subUnit1.userUnitDataRecord != null)
                {
                    sub1.Initialize(item.subUnit1.userUnitDataRecord.userUnitDataId);
                    returnModelArray[1] = sub1;
                }

                // サブ２作成
                UnitIconButtonModel sub2 = new UnitIconButtonModel();
                sub2.rarity = Const.EmptyValueIcon;
                sub2.buttonClickFlg = (false);
                sub2.friendClickFlg = (false);

                // サブ2設定
                if (item.subUnit2 != null &&
                    item.subUnit2.userUnitDataRecord != null)
                {
                    sub2.Initialize(item.subUnit2.userUnitDataRecord.userUnitDataId);
                    returnModelArray[2] = sub2;
                }
                returnList.Add(returnModelArray);
            }
            return returnList;
        }

        /// <summary>
        /// Decides which units' abilities the isAbility flags mark. Units compete only when their
        /// abilityType matches. When the leader's abilityCompareType1 is above 0 (or, in the
        /// subs-only branch, sub 1's compareType), the compare types must match too. In each
        /// competing group the highest compare value keeps its flag false and the others are set
        /// true. Flags are only ever set true here, so units outside every group keep false.
        /// </summary>
        private void setAbilityActive(UnitDeckMainData unitMainData)
        {
            // リーダーとサブ1と2の3体構成の場合
            if (unitMainData.subUnit1 != null && unitMainData.subUnit2 != null)
            {
                // アビリティタイプ
                int ATRIButype = unitMainData.abilityType;
                // These reads need each sub's unitAbilityData, which the sub setters fill before
                // assigning the slot. If no two ability types match, none of the branches below
                // runs and all three flags stay false.
                int ATRIBsub1type = unitMainData.subUnit1.unitAbilityData.abilityType;
                int ATRIBsub2type = unitMainData.subUnit2.unitAbilityData.abilityType;

                //全部が同じステータス上昇の場合
                if ((ATRIButype == ATRIBsub1type) && (ATRIButype == ATRIBsub2type))
                {
                    //リーダーのCompareType1が1以上の場合
                    if (unitMainData.abilityCompareType1 > 0)
                    {
                        //リーダーのcompareType1が統一の場合
                        if (unitMainData.abilityCompareType1 == unitMainData.subUnit1.unitAbilityData.compareType &&
                            unitMainData.abilityCompareType1 == unitMainData.subUnit2.unitAbilityData.compareType)
                        {
                            // All three compare types equal the leader's, so all three compete on
                            // value.
                            checkCompareValueMainSub1Sub2(unitMainData);
                        }
                        //リーダーのcompareType1とサブ1のCompareTypeが統一の場合
                        else if (
                            unitMainData.abilityCompareType1 == unitMainData.subUnit1.unitAbilityData.compareType &&
                            unitMainData.abilityCompareType1 != unitMainData.subUnit2.unitAbilityData.compareType)
                        {
                            // Only sub 1 shares the leader's compare type. Sub 2 is left out and
                            // its flag stays false.
                            checkCompareValueMainSub1(unitMainData);
                        }
                        //リーダーのcomareType1とサブ2のComapreTypeが統一の場合
                        else if (
                            unitMainData.abilityCompareType1 != unitMainData.subUnit1.unitAbilityData.compareType &&
                            unitMainData.abilityCompareType1 == unitMainData.subUnit2.unitAbilityData.compareType)
                        {
                            // Only sub 2 shares the leader's compare type. Sub 1 is left out and
                            // its flag stays false.
                            checkCompareValueMainSub2(unitMainData);
                        }
                        //サブ1とサブ2のコンペアタイプが統一の場合
                        else if (unitMainData.abilityCompareType1 != unitMainData.subUnit1.unitAbilityData.compareType &&
                             unitMainData.subUnit1.unitAbilityData.compareType == unitMainData.subUnit2.unitAbilityData.compareType)
                        {
                            // The leader stands apart and the subs share a compare type, so only
                            // the subs compete and the leader's flag stays false. If all three
                            // compare types differ, no branch runs and no flag changes.
                            checkCompareValueSub1Sub2(unitMainData);
                        }
                    }
                    else
                    {
                        // With a leader compare type of 0 or less, compare types are ignored and
                        // all three compete on value.
                        checkCompareValueMainSub1Sub2(unitMainData);
                    }
                }
                //メインとsub1が統一の場合
                else if ((ATRIButype == ATRIBsub1type) && (ATRIButype != ATRIBsub2type))
                {
                    //リーダーのCompareType1が１以上の場合
                    if (unitMainData.abilityCompareType1 > 0)
                    {
                        //リーダーのCompareTypeとサブ1のCompareTypeが統一の場合
                        if (unitMainData.abilityCompareType1 == unitMainData.subUnit1.unitAbilityData.compareType)
                        {
                            checkCompareValueMainSub1(unitMainData);
                        }
                    }
                    else
                    {
                        // With a leader compare type of 0 or less, the main and sub 1 compete on
                        // ability type alone, while sub 2 keeps false.
                        checkCompareValueMainSub1(unitMainData);
                    }
                }
                //メインとサブ2が統一の場合
                else if ((ATRIButype != ATRIBsub1type) && (ATRIButype == ATRIBsub2type))
                {
                    //リーダーのcompareTypeが1以上の場合
                    if (unitMainData.abilityCompareType1 > 0)
                    {
                        //リーダーのCompareTypeとサブ2のCompareTypeが統一の場合
                        if (unitMainData.abilityCompareType1 == unitMainData.subUnit2.unitAbilityData.compareType)
                        {
                            checkCompareValueMainSub2(unitMainData);
                        }
                    }
                    else
                    {
                        checkCompareValueMainSub2(unitMainData);
                    }
                }
                //サブ1とサブ2が統一の場合
                else if ((ATRIButype != ATRIBsub1type) && (ATRIBsub1type == ATRIBsub2type))
                {
                    //サブ1のcompareTypeが1以上の場合
                    if (unitMainData.subUnit1.unitAbilityData.compareType > 0)
                    {
                        //サブ1のCompareTypeとサブ2のCompareTypeが統一の場合
                        if (unitMainData.subUnit1.unitAbilityData.compareType == unitMainData.subUnit2.unitAbilityData.compareType)
                        {
                            // The leader does not take part here, so the gate uses sub 1's compare
                            // type instead of the leader's.
                            checkCompareValueSub1Sub2(unitMainData);
                        }
                    }
                    else
                    {
                        checkCompareValueSub1Sub2(unitMainData);
                    }
                }
            }
            // リーダーとサブ1の場合
            else if (unitMainData.subUnit1 != null && unitMainData.subUnit2 == null)
            {
                //アビリティタイプが一緒の場合
                if (unitMainData.abilityType == unitMainData.subUnit1.unitAbilityData.abilityType)
                {
                    //リーダーのcompareTypeが1以上の場合
                    if (unitMainData.abilityCompareType1 > 0)
                    {
                        //リーダーのCompareTypeとサブ1のCompateTypeが統一の場合
                        if (unitMainData.abilityCompareType1 == unitMainData.subUnit1.unitAbilityData.compareType)
                        {
                            checkCompareValueMainSub1(unitMainData);
                        }
                    }
                    else
                    {
                        checkCompareValueMainSub1(unitMainData);
                    }
                }
            }
            // リーダーとサブ2の場合
            else if (unitMainData.subUnit1 == null && unitMainData.subUnit2 != null)
            {
                //アビリティタイプが一緒の場合
                if (unitMainData.abilityType == unitMainData.subUnit2.unitAbilityData.abilityType)
                {
                    //リーダーのcompareTypeが1以上の場合
                    if (unitMainData.abilityCompareType1 > 0)
                    {
                        //リーダーのCompareTypeとサブ2のCompateTypeが統一の場合
                        if (unitMainData.abilityCompareType1 == unitMainData.subUnit2.unitAbilityData.compareType)
                        {
                            checkCompareValueMainSub2(unitMainData);
                        }
                    }
                    else
                    {
                        checkCompareValueMainSub2(unitMainData);
                    }
                }
            }
            //サブがいない場合
            else
            {
                // With neither sub present, both sub flags are set true and the leader's stays
                // false.
                unitMainData.isAbilitySub1 = true;
                unitMainData.isAbilitySub2 = true;
            }
        }

        /// <summary>
        /// Three-way comparison in which the winner keeps its flag false and the other two are set
        /// true. Ties favour the leader, then sub 1 over sub 2. E.g. values 5, 7 and 7 for leader,
        /// sub 1 and sub 2 make sub 1 the winner, setting isAbilityMain and isAbilitySub2.
        /// </summary>
        private void checkCompareValueMainSub1Sub2(UnitDeckMainData unitMainData)
        {
            // リーダーが一番大きかったら
            if (unitMainData.abilityCompareValue1 >= unitMainData.subUnit1.unitAbilityData.compareValue &&
                unitMainData.abilityCompareValue1 >= unitMainData.subUnit2.unitAbilityData.compareValue)
            {
                unitMainData.isAbilitySub1 = true;
                unitMainData.isAbilitySub2 = true;
            }
            // サブ1が一番大きかったら
            else if (unitMainData.subUnit1.unitAbilityData.compareValue > unitMainData.abilityCompareValue1 &&
                unitMainData.subUnit1.unitAbilityData.compareValue >= unitMainData.subUnit2.unitAbilityData.compareValue)
            {
                unitMainData.isAbilityMain = true;
                unitMainData.isAbilitySub2 = true;
            }
            // サブ2が一番大きかったら
            else if (unitMainData.subUnit2.unitAbilityData.compareValue > unitMainData.abilityCompareValue1 &&
                unitMainData.subUnit2.unitAbilityData.compareValue >= unitMainData.subUnit1.unitAbilityData.compareValue)
            {
                unitMainData.isAbilityMain = true;
                unitMainData.isAbilitySub1 = true;
            }
        }

        /// <summary>
        /// Leader against sub 1, with a tie going to the leader, e.g. 3 against 3 sets
        /// isAbilitySub1.
        /// </summary>
        private void checkCompareValueMainSub1(UnitDeckMainData unitMainData)
        {
            //リーダーが大きい場合
            if (unitMainData.abilityCompareValue1 >= unitMainData.subUnit1.unitAbilityData.compareValue)
            {
                unitMainData.isAbilitySub1 = true;
            }
            //サブ1が大きい場合
            else
            {
                unitMainData.isAbilityMain = true;
            }
        }

        /// <summary>
        /// Leader against sub 2, with the same tie rule: equal values set isAbilitySub2.
        /// </summary>
        private void checkCompareValueMainSub2(UnitDeckMainData unitMainData)
        {
            //リーダーが大きい場合
            if (unitMainData.abilityCompareValue1 >= unitMainData.subUnit2.unitAbilityData.compareValue)
            {
                unitMainData.isAbilitySub2 = true;
            }
            //サブ2が大きい場合
            else
            {
                unitMainData.isAbilityMain = true;
            }
        }

        // サブ1vsサブ2
        private void checkCompareValueSub1Sub2(UnitDeckMainData unitMainData)
        {
            //サブ1が大きい場合
            if (unitMainData.subUnit1.unitAbilityData.compareValue >= unitMainData.subUnit2.unitAbilityData.compareValue)
            {
                // A tie goes to sub 1, so equal values mark sub 2 and the leader's flag is
                // untouched.
                unitMainData.isAbilitySub2 = true;
            }
            //サブ2が大きい場合
            else
            {
                unitMainData.isAbilitySub1 = true;
            }
        }

    }
}
