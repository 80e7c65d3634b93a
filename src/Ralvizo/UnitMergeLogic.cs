/*
 * Computes a before-and-after preview for strengthening one user unit, either by feeding it other
 * units or by feeding it items, along with the gold cost and how many of an item are worth using.
 * InitializeUnit or InitializeItem must run first: it stores the request, loads the base unit
 * record and caches the master tables in fields that every later method reads. UnitMergeData or
 * ItemMergeData then takes the loaded record as the "before" state and a clone as the "after"
 * state. It applies level, skill or tasu gains to the clone and hands both to SetUnitMergeData.
 * SetUnitMergeData computes exp thresholds and bar ratios and writes everything into one shared
 * UnitMergeData instance, which it returns on every call.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Ralvizo
{
    /// <summary>
    /// Holds per-request state in fields, so a single instance serves one base unit at a time and
    /// must be re-initialized before it is used for a different unit or material.
    /// </summary>
    public class UnitMergeLogic
    {
        // 現在のユーザユニットのデータ
        private UserUnitDataRecord userUnitDataRecord    = null;

        // 現在のユーザユニットのマスタのデータ
        private UnitMstRecord unitMstRecord = null;
        // アイテムの所持状況
        private UserItemDataRecord userItemDataRecord    = null;
        
        // アイテムマスタのデータ
        private ItemMstRecord itemMstRecord              = null;
        
        // ユニットマスタのデータ
        private Dictionary<int, UnitMstRecord> unitMstList         = null;
        // タスアイテムマスタのデータ
        private Dictionary<int, MergeTasuMstRecord> mergeTasuMstList           = null;
        // ユニットマージマスタのデータ
        private Dictionary<int, UnitMergeGoldMstRecord> unitMergeGoldMstList        = null;    
        // ユニットスキルマスタのデータ
        private Dictionary<int, UnitSkillMstRecord> unitSkillMstList        = null;
        // ユニットレベルマスタのデータ
        private Dictionary<int, UnitLevelMstRecord> unitLevelMstList        = null;

        // マージアイテムユニット経験値マスタのデータ
        private Dictionary<int, MergeUnitExpItemMstRecord> mergeUnitExpItemMstList = null;
        // マージアイテムスキル経験値マスタのデータ
        private Dictionary<int, MergeSkillExpItemMstRecord> mergeSkillExpItemMstList = null;
        // スキルレベルマスタのデータ
        private Dictionary<int, SkillLevelMstRecord> skillLevelMstList = null;


        // ユーザユニットテーブルアクセス
        private UserUnitDataAccess userUnitDataAccess = new UserUnitDataAccess();
        // ユニットマスタアクセス
        private UnitMstAccess unitMstAccess = new UnitMstAccess();
        // ユニットスキルマスタアクセス
        private UnitSkillMstAccess unitSkillMstAccess = new UnitSkillMstAccess();
        // ユーザデータテーブルアクセス
        private UserDataAccess userDataAccess = new UserDataAccess();
        // ユニットマージゴールドマスタアクセス
        private UnitMergeGoldMstAccess unitMergeGoldMstAccess = new UnitMergeGoldMstAccess();
        // ユーザアイテムテーブルアクセス
        private UserItemDataAccess userItemDataAccess = new UserItemDataAccess();
        // アイテムマスタアクセス
        private ItemMstAccess itemMstAccess = new ItemMstAccess();
        // タスアイテムマスタアクセス
        private MergeTasuMstAccess mergeTasuMstAccess = new MergeTasuMstAccess();
        // マージアイテムユニット経験値マスタアクセス
        private MergeUnitExpItemMstAccess mergeUnitExpItemMstAccess = new MergeUnitExpItemMstAccess();
        // マージアイテムスキル経験値マスタアクセス
        private MergeSkillExpItemMstAccess mergeSkillExpItemMstAccess = new MergeSkillExpItemMstAccess();
        // マージスキル経験値マスタのアクセス
        private MergeSkillExpMstAccess mergeSkillExpMstAccess = new MergeSkillExpMstAccess();
        // スキルレベルマスタアクセス
        private SkillLevelMstAccess skillLevelMstAccess = new SkillLevelMstAccess();
        
        // 合成画面に表示する汎用的データ
        private UnitMergeData unitMergeData = new UnitMergeData();
        
        // ユニット合成用
        public class UnitMergeUnit
        {
            /// <summary>
            /// User unit id of the base unit that receives the merge; its record becomes the before
            /// state and the source of the cloned after state.
            /// </summary>
            public long userUnitDataId;
            // 合成素材ユニットリスト
            public long[] materialUnitDataList;
        }
        
        // アイテム合成用
        public class UnitMergeItem
        {
            /// <summary>
            /// Base unit id for an item merge, re-read by InitializeItem.
            /// </summary>
            public long userUnitDataId;
            /// <summary>
            /// User item id, not a master id: InitializeItem passes it to GetDataByUserItemId. A
            /// value of -1 means no item has been chosen yet.
            /// </summary>
            public int materialItemData;
            /// <summary>
            /// Number of items to consume. ItemMergeData overwrites it on each call, so the preview
            /// can be recomputed for a new count without reloading.
            /// </summary>
            public int itemNum;
        }
        
        /// <summary>
        /// Request read by UnitMergeData; set only by InitializeUnit.
        /// </summary>
        private UnitMergeUnit unitMergeUnit = new UnitMergeUnit();
        /// <summary>
        /// Request read by ItemMergeData and afterUnitData; set by InitializeItem and partly by
        /// ItemMergeData.
        /// </summary>
        private UnitMergeItem unitMergeItem = new UnitMergeItem();
        
        #region コンストラクタのオーバーロード
        /// <summary>
        /// Does no loading; all record and master data is fetched by InitializeUnit or
        /// InitializeItem.
        /// </summary>
        public UnitMergeLogic()
        {
        }
        #endregion

        
        /// <summary>
        /// Prepares a unit-material merge by caching the base unit record and the masters needed
        /// for level, gold and skill calculations. UnitMergeData later reads
        /// materialUnitDataList.Length, so the list must be supplied before that call.
        /// </summary>
        public void InitializeUnit(long userUnitDataId, long[] materialUnitDataList = null)
        {
            // Clears any item selection left by an earlier InitializeItem, so GetMergeStatusGroup
            // falls back to UnitMerge instead of reporting the old item's category.
            userItemDataRecord = null;
            itemMstRecord = null;
            // The tasu table is needed only for item merges, so it is dropped here rather than
            // reloaded.
            mergeTasuMstList = null;
            
            // Stored so UnitMergeData can reload this unit and reuse the same materials later.
            unitMergeUnit.userUnitDataId = userUnitDataId;
            unitMergeUnit.materialUnitDataList= materialUnitDataList;
            
            // ユーザユニットテーブルのデータ
            userUnitDataRecord = userUnitDataAccess.GetUserUnitData(userUnitDataId);
            
            // ユニットマスタのデータ
            unitMstList = unitMstAccess.GetAllDataKeyUnitMstId();
            // Dictionary indexing: if the unit's master id is not in the table, this throws
            // KeyNotFoundException instead of leaving unitMstRecord null.
            unitMstRecord = unitMstList[userUnitDataRecord.unitMstId];

            //ユニットマージゴールドマスタ
            unitMergeGoldMstList = unitMergeGoldMstAccess.GetAllDataKeyLevel();
            
            // ユニットスキルマスタ
            unitSkillMstList = unitSkillMstAccess.GetAllDataKeyUnitSkillMstId();
            
            // ユニットレベルマスタ
            unitLevelMstList = UnitLogic.GetUnitLevelDataByRarity(unitMstRecord.rarity);
            
            // マージスキルレベルマスタ
            skillLevelMstList = skillLevelMstAccess.GetSkillLevelData();

        }
        
        /// <summary>
        /// Prepares an item merge. It loads the same unit data as InitializeUnit plus the tasu,
        /// unit-exp-item and skill-exp-item masters that afterUnitData and GetNeedItemCount look up
        /// by item master id.
        /// </summary>
        public void InitializeItem(long userUnitDataId,int materialItemData = -1,int itemNum = 0)
        {
            // The three arguments are stored together because ItemMergeData and afterUnitData read
            // them back from unitMergeItem, not from parameters.
            unitMergeItem.userUnitDataId = userUnitDataId;
            unitMergeItem.materialItemData = materialItemData;
            unitMergeItem.itemNum = itemNum;
            
            // ユーザユニットテーブルのデータ
            userUnitDataRecord = userUnitDataAccess.GetUserUnitData(unitMergeItem.userUnitDataId);
            
            // ユニットマスタのデータ
            unitMstList = unitMstAccess.GetAllDataKeyUnitMstId();
            // Throws if the unit's master id is missing from the master dictionary.
            unitMstRecord = unitMstList[userUnitDataRecord.unitMstId];
            
            // タスアイテムマスタのデータ
            mergeTasuMstList = mergeTasuMstAccess.GetAllDataKeyItemMstId();

            //ユニットマージゴールドマスタ
            unitMergeGoldMstList = unitMergeGoldMstAccess.GetAllDataKeyLevel();
            
            // ユニットスキルマスタ
            unitSkillMstList = unitSkillMstAccess.GetAllDataKeyUnitSkillMstId();
            
            // マージアイテムユニット経験値マスタの一覧
            mergeUnitExpItemMstList = mergeUnitExpItemMstAccess.GetAllDataKeyItemMstId();
            
            // マージアイテムスキル経験値マスタの一覧
            mergeSkillExpItemMstList = mergeSkillExpItemMstAccess.GetAllDataKeyitemMstId();
            
            // ユニットレベルマスタ
            unitLevelMstList = UnitLogic.GetUnitLevelDataByRarity(unitMstRecord.rarity);
            
            // マージスキルレベルマスタ
            skillLevelMstList = skillLevelMstAccess.GetSkillLevelData();
            
            // The -1 default means the screen opened without a chosen item. The item records are
            // not loaded in that case, and afterUnitData returns an unchanged clone for -1.
            if(materialItemData == -1)
            {
                // Masters are already cached, so a later call with a real item only needs the two
                // item records.
                return;
            }
            
            // ユーザアイテムテーブルのデータ
            userItemDataRecord = userItemDataAccess.GetDataByUserItemId(unitMergeItem.materialItemData);
            
            // アイテムマスタのデータ
            itemMstRecord = itemMstAccess.GetDataByMstId(userItemDataRecord.itemMstId);
        }

        #region ユニット合成用
        /// <summary>
        /// Builds the preview for feeding whole units. It reloads the base unit from storage, so
        /// the before state reflects the latest saved data. The after state comes from a clone with
        /// material exp and skill exp applied. Gold cost is the unitGold of the merge-gold row for
        /// the current level times the material count: a row with 100 and 3 materials gives 300.
        /// </summary>
        public UnitMergeData UnitMergeData()
        {
            // Reloaded here instead of relying on the InitializeUnit copy. The master record comes
            // from a single-record query rather than the cached dictionary.
            userUnitDataRecord = userUnitDataAccess.GetUserUnitData(unitMergeUnit.userUnitDataId);
            // 現在のユニットのマスタデータ
            unitMstRecord = unitMstAccess.GetDataByUnitMstId(userUnitDataRecord.unitMstId);
            
            // マージ前のパラメータ
            UserUnitDataRecord beforeUserUnitDataRecord = beforeUnitData();
            // マージ後のパラメータ
            UserUnitDataRecord afterUserUnitDataRecord = afterUnitData(unitMergeUnit.materialUnitDataList);
            // 表示用データの作成
            UnitMergeData upData = SetUnitMergeData(beforeUserUnitDataRecord,afterUserUnitDataRecord);
            // レベルマスタ
            var unitLevelData = unitMergeGoldMstList[beforeUserUnitDataRecord.unitLevel];
            // 消費コインの数
            upData.useGold = unitLevelData.unitGold * unitMergeUnit.materialUnitDataList.Length;
            // ユニット合成を判定
            upData.mergeStatusGroup = MergeStatusGroup.UnitMerge;
            // Returns the shared unitMergeData instance filled by SetUnitMergeData.
            return upData;
        }
        #endregion
        
        #region アイテム合成用
        /// <summary>
        /// Builds the preview for feeding items, using the record cached by InitializeItem without
        /// reloading it. Gold is itemGold for the current level times itemNum: 50 per item and 4
        /// items gives 200.
        /// </summary>
        public UnitMergeData ItemMergeData(int itemNum)
        {
            // Stored before computing, because afterUnitData is called with the stored field and
            // the new count must be the one applied.
            unitMergeItem.itemNum = itemNum;
            
            // マージ前のパラメータ
            UserUnitDataRecord beforeUserUnitDataRecord = beforeUnitData();
            // マージ後のパラメータ
            UserUnitDataRecord afterUserUnitDataRecord = afterUnitData(unitMergeItem.materialItemData,unitMergeItem.itemNum);
            // マージアイテムのパラメータ
            UnitMergeData upData = SetUnitMergeData(beforeUserUnitDataRecord,afterUserUnitDataRecord,unitMergeItem.materialItemData);
            // レベルマスタ
            var unitLevelData = unitMergeGoldMstList[beforeUserUnitDataRecord.unitLevel];
            // 消費コインの数
            upData.useGold = unitLevelData.itemGold * unitMergeItem.itemNum;
            // マージするアイテムの種別を取得
            upData.mergeStatusGroup = GetMergeStatusGroup(unitMergeItem.materialItemData);
            // mergeStatusGroup tells the caller which stat the item targets, derived from the item
            // loaded at initialization.
            return upData;
        }
        
        /// <summary>
        /// 受け取ったマージするアイテムの種類を返す
        /// </summary>
        /// <param name="materialItemData">マージするアイテムの種類</param>
        /// <returns></returns>
        public MergeStatusGroup GetMergeStatusGroup(int materialItemData)
        {
            // UnitMerge is the fallback. It is returned when no item record is loaded, when the
            // category is none of the three cases, and for Power items, so level-exp items share
            // the unit-merge group.
            MergeStatusGroup mergeStatusGroup = MergeStatusGroup.UnitMerge;
            
            // itemMstRecord is null after InitializeUnit and before any item is chosen, so the
            // category cannot be read.
            if(itemMstRecord == null)
            {
                return mergeStatusGroup;
            } 
            
            // The choice depends on the item records cached by InitializeItem; the parameter plays
            // no part in it.
            switch((CategoryType)itemMstRecord.categoryType)
            {
                // マージ(力)素材
                case CategoryType.Power:
                    mergeStatusGroup = MergeStatusGroup.UnitMerge;
                    break;

                // マージ(タス)素材
                case CategoryType.Tasu:
                    // Tasu items carry the targeted stat in the tasu master, keyed by item master
                    // id; a missing key throws.
                    MergeTasuMstRecord mergeTasuMstRecord = mergeTasuMstList[userItemDataRecord.itemMstId];
                    // A status outside Atk, Def and Pow leaves the UnitMerge fallback in place.
                    switch((MergeTasuStatus)mergeTasuMstRecord.status)
                    {
                        case MergeTasuStatus.Atk:
                            mergeStatusGroup = MergeStatusGroup.TasAtk;
                            break;

                        case MergeTasuStatus.Def:
                            mergeStatusGroup = MergeStatusGroup.TasDef;
                            break;

                        case MergeTasuStatus.Pow:
                            mergeStatusGroup = MergeStatusGroup.TasPow;
                            break;
                    }
                    break;

                // マージ(スキル)素材
                case CategoryType.SpecialSkill:
                    // Skill-exp items map to the Skill group whether or not the item's skill
                    // matches the unit's skill.
                    mergeStatusGroup = MergeStatusGroup.Skill;
                    break;
            }
            
            return mergeStatusGroup;
        }

        #endregion
        
        #region アップ後データの作成
        /// <summary>
        /// アップ後データをセットで取得する
        /// </summary>
        /// <param name="beforeUserUnitData">ユニットマージ前のパラメータ</param>
        /// <param name="afterUserUnitData">ユニットマージ後のパラメータ</param>
        /// <param name="materialItemData">素材に使うアイテムのId</param>
        /// <returns></returns>
        private UnitMergeData SetUnitMergeData(UserUnitDataRecord beforeUserUnitData,UserUnitDataRecord afterUserUnitData,int materialItemData = 0)
        {
            // スキル情報を取得する
            UnitSkillMstRecord skillMstData = unitSkillMstList[unitMstRecord.unitSkillMstId];
            
            // マージ前の一つ前の経験値の取得
            int beforePrevExp     = GetBeforePrevExp(beforeUserUnitData);

            // マージ前の次の必要経験値の取得
            int beforeNextExp     = GetBeforeNextExp(beforeUserUnitData);
            
            // マージ後の次の必要経験値の取得
            int afterNextExp      = GetAfterNextExp(afterUserUnitData);

            // マージ前の一つ前のスキル経験値の取得
            int beforeSkillPrevExp = GetBeforeSkillPrevExp(beforeUserUnitData);
            
            // マージ前のスキル必要経験値の取得
            int beforeSkillNextExp = GetBeforeNextSkillExp(beforeUserUnitData);
            
            // マージ後のスキル必要経験値の取得
            int afterSkillNextExp  = GetAfterSkillNextExp(afterUserUnitData);
            
            // バーの量を計算
            float nextExpRatio;
            // The before ratio is computed alongside the after ratio so the screen can show both
            // bars.
            float beforeNextExpRatio;
            // The branch is chosen by the after state: if the merge reaches max level, the after
            // bar is shown full.
            if(UnitLogic.CheckUnitMaxLevel(afterUserUnitData.unitLevel, unitMstRecord))
            {
                nextExpRatio = 1.0f;
                
                // mergeUnit sets exp to 0 at max level, so 0 here covers a unit that was already
                // at max before the merge; its bar is shown full too.
                if(beforeUserUnitData.unitLevelExp == 0)
                {
                    beforeNextExpRatio = 1.0f;
                }
                else
                {
                    // Otherwise the before bar is placed between the previous and next level
                    // thresholds from GetBeforePrevExp and GetBeforeNextExp.
                    beforeNextExpRatio = UnitLogic.GetSlideBarRatio(beforeUserUnitData.unitLevelExp,beforePrevExp,beforeNextExp);
                }
            }
            else
            {
                // Stored exp counts only progress within the current level, because mergeUnit
                // keeps only the remainder, so the bar runs from 0 to that level's threshold. For
                // example, 80 exp with a threshold of 200 is 80/200 of the bar.
                nextExpRatio = UnitLogic.GetSlideBarRatio(afterUserUnitData.unitLevelExp,0,afterNextExp);
                beforeNextExpRatio = UnitLogic.GetSlideBarRatio(beforeUserUnitData.unitLevelExp,0,beforeNextExp);                
            }
            
            // スキルバーの量を計算
            float skillNextExpRatio;
            // Skill bars follow the same rules as level bars, using skill exp and skill
            // thresholds.
            float beforeSkillNextExpRatio;
            // This check takes the whole record and the unit master, since the skill cap depends
            // on rarity.
            if(UnitLogic.CheckUnitMaxSkillLevel(afterUserUnitData,unitMstRecord))
            {
                skillNextExpRatio = 1.0f;
                // mergeSkill sets skillLevelExp to 0 at the cap, so 0 marks a skill that was
                // already capped before the merge.
                if(beforeUserUnitData.skillLevelExp == 0)
                {
                    beforeSkillNextExpRatio = 1.0f;
                }
                else
                {
                    beforeSkillNextExpRatio = UnitLogic.GetSlideBarRatio(beforeUserUnitData.skillLevelExp,beforeSkillPrevExp,beforeSkillNextExp);
                }
            }
            else
            {
                // Skill exp is also stored per level by mergeSkill, so the range starts at 0.
                skillNextExpRatio = UnitLogic.GetSlideBarRatio(afterUserUnitData.skillLevelExp,0,afterSkillNextExp);
                beforeSkillNextExpRatio = UnitLogic.GetSlideBarRatio(beforeUserUnitData.skillLevelExp,0,beforeSkillNextExp);
            }
            
            // 基礎パラメータ保存
            unitMergeData.skillId                 = skillMstData.skillId;
            // 0 when the after state is at max level, because GetAfterNextExp returns 0 there.
            unitMergeData.unitNextExp             = afterNextExp;
            // This is the cached record object itself, not a copy.
            unitMergeData.beforeUserUnitDataRecord = beforeUserUnitData;
            unitMergeData.afterUserUnitDataRecord  = afterUserUnitData;
            // Comes from whichever initialize or merge-data call loaded it last.
            unitMergeData.unitMstRecord          = unitMstRecord;

            unitMergeData.beforeUnitNextExpRatio  = beforeNextExpRatio;
            unitMergeData.unitNextExpRatio        = nextExpRatio;
            unitMergeData.skillName               = skillMstData != null ? skillMstData.skillName : string.Empty;
            // Fetched again on every preview, so the user data is current when the result is
            // shown.
            unitMergeData.userDataRecord         = userDataAccess.GetUserData();
            unitMergeData.skillNextExp           = afterSkillNextExp;
            unitMergeData.beforeSkillNextExpRatio = beforeSkillNextExpRatio;
            // All fields are overwritten each time, but the same object is returned. A caller
            // holding an earlier result sees it change on the next call.
            unitMergeData.skillNextExpRatio       = skillNextExpRatio;
            // 何回マージ可能か(ユニットの場合は処理に関係ない)
            unitMergeData.useItemMaxCount         = GetNeedItemCount(beforeUserUnitData,materialItemData);
            
            // Always returns the shared field, never a new instance.
            return unitMergeData;
        }
        
        
        
        /// <summary>
        /// ユニット合成前の必要経験値を取得する
        /// </summary>
        /// <returns></returns>
        private int GetBeforeNextExp(UserUnitDataRecord beforeUserUnitData)
        {
            // unitLevelMstList[n].exp is the exp needed to go from level n to n+1, so the cap is
            // maxLevel-1. For example, with max 50, a unit at level 50 reads row 49, the last
            // threshold the table needs.
            int setNextLevel = Mathf.Min(beforeUserUnitData.unitLevel,unitMstRecord.maxLevel-1);
            
            return unitLevelMstList[setNextLevel].exp;
        }
        
        /// <summary>
        /// 一つ前のユニットの経験値を取得する
        /// </summary>
        /// <returns></returns>
        private int GetBeforePrevExp(UserUnitDataRecord beforeUserUnitData)
        {
            // The row for the level below; the lower bound of 1 keeps the index valid at level 1.
            int setCurrentLevel = Mathf.Max(beforeUserUnitData.unitLevel-1,1);
            int beforePrevExp = 0;
            // A level 1 unit has no earlier threshold, so it reports 0.
            if(beforeUserUnitData.unitLevel > 1)
            {
                beforePrevExp = unitLevelMstList[setCurrentLevel].exp;
            }
            return beforePrevExp;
        }
        
        /// <summary>
        /// ユニットマージ後の必要経験値を取得する
        /// </summary>
        /// <returns></returns>
        private int GetAfterNextExp(UserUnitDataRecord afterUserUnitData)
        {
            // No next threshold exists at max level; 0 is stored as unitNextExp.
            if(UnitLogic.CheckUnitMaxLevel(afterUserUnitData.unitLevel,unitMstRecord))
            {
                return 0;
            }
            
            // The clamp matches GetBeforeNextExp, even though the max-level case has already
            // returned.
            int setNextLevel = Mathf.Min(afterUserUnitData.unitLevel,unitMstRecord.maxLevel-1);
            
            return unitLevelMstList[setNextLevel].exp;
        }
        
        /// <summary>
        /// アップ前の次のスキル経験値を取得する
        /// </summary>
        /// <param name="beforeUserUnitData"></param>
        /// <returns></returns>
        private int GetBeforeNextSkillExp(UserUnitDataRecord beforeUserUnitData)
        {
            // The skill cap comes from rarity, and the threshold from UnitLogic.GetSkillLevelExp
            // rather than the cached skillLevelMstList; the clamp keeps a capped skill on the last
            // real threshold.
            int setNextLevel = Mathf.Min(beforeUserUnitData.skillLevel,UnitLogic.GetSkillLevelMax(unitMstRecord.rarity)-1);
            return UnitLogic.GetSkillLevelExp(setNextLevel);
        }
        
        /// <summary>
        /// アップ前の一つ前のスキル経験値を取得する
        /// </summary>
        /// <param name="beforeUserUnitData"></param>
        /// <returns></returns>
        private int GetBeforeSkillPrevExp(UserUnitDataRecord beforeUserUnitData)
        {
            // Same pattern as GetBeforePrevExp: the level below, at least 1.
            int setCurrentLevel = Mathf.Max(beforeUserUnitData.skillLevel-1,1);
            
            int beforePrevExp = 0;
            // Skill level 1 has no previous threshold, so the lower bound is 0.
            if(beforeUserUnitData.skillLevel > 1)
            {
                beforePrevExp = UnitLogic.GetSkillLevelExp(setCurrentLevel);
            }
            
            return beforePrevExp;
        }
        
        /// <summary>
        /// アップ後のスキルの次の経験値を取得する
        /// </summary>
        /// <param name="afterUserUnitData"></param>
        /// <returns></returns>
        private int GetAfterSkillNextExp(UserUnitDataRecord afterUserUnitData)
        {
            // Unlike GetAfterNextExp, there is no early return at the cap. The clamped threshold
            // is returned, and SetUnitMergeData's max-level branch ignores it for the bar.
            int setCurrentLevel = Mathf.Min(afterUserUnitData.skillLevel,UnitLogic.GetSkillLevelMax(unitMstRecord.rarity)-1);
            return UnitLogic.GetSkillLevelExp(setCurrentLevel);
        }

        
        #endregion
        
        #region ユニット合成時のパラメータセット
        /// <summary>
        /// ユニットマージ前のパラメータを取得する
        /// </summary>
        private UserUnitDataRecord beforeUnitData()
        {
            // Returns the cached record itself. The after methods work on a Clone so that this
            // before state stays as loaded.
            return userUnitDataRecord;
        }
        
        /// <summary>
        /// ユニットマージ後のパラメータをセットする
        /// </summary>
        /// <param name="materialUnitDataList"></param>
        private UserUnitDataRecord afterUnitData(long[] materialUnitDataList)
        {
            // Every change below goes to the clone, so the before record stays intact for
            // comparison.
            UserUnitDataRecord afterUserUnitDataRecord = userUnitDataRecord.Clone();
            
            // With no materials the after state equals the before state.
            if(materialUnitDataList.Length == 0)
            {
                return afterUserUnitDataRecord;
            }
            // The returned value already includes the unit's current level exp, which is the form
            // mergeUnit expects.
            int exp = calcMergeUnitExp(afterUserUnitDataRecord,materialUnitDataList);
            mergeUnit(afterUserUnitDataRecord,exp);
            // Skill exp is worked out separately from the same material list, since only materials
            // with the same skill contribute.
            mergeSkillUnit(afterUserUnitDataRecord,materialUnitDataList);
            return afterUserUnitDataRecord;
        }
        
        /// <summary>
        /// アイテムマージ処理を振り分け
        /// </summary>
        /// <param name="materialItemData">マージアイテム</param>
        private UserUnitDataRecord afterUnitData(int materialItemData,int itemNum)
        {
            // Cloned for the same reason as in the unit-material overload.
            UserUnitDataRecord afterUserUnitDataRecord = userUnitDataRecord.Clone();
            
            // Matches the -1 sentinel from InitializeItem: no item, no change.
            if(materialItemData == -1)
            {
                return afterUserUnitDataRecord;
            }
            // Categories other than the three listed leave the clone unchanged.
            switch((CategoryType)itemMstRecord.categoryType)
            {
                // マージ(力)素材
                case CategoryType.Power:
                    MergeUnitExpItemMstRecord mergeUnitExpItemMstData = mergeUnitExpItemMstList[userItemDataRecord.itemMstId];
                    // Current exp plus per-item exp times count: 30 current, 100 per item and 3
                    // items gives 330. This total is passed to mergeUnit as the exp counted from
                    // the start of the current level.
                    int exp = afterUserUnitDataRecord.unitLevelExp + (mergeUnitExpItemMstData.exp * itemNum);
                    mergeUnit(afterUserUnitDataRecord,exp);
                    break;

                // マージ(タス)素材
                case CategoryType.Tasu:
                    // Tasu items add flat stat bonuses instead of exp.
                    mergeTasu(afterUserUnitDataRecord,userItemDataRecord.itemMstId,itemNum);
                    break;

                // マージ(スキル)素材
                case CategoryType.SpecialSkill:
                    // Skill items add skill exp, and only if their skill matches the unit's skill.
                    mergeSkillItem(afterUserUnitDataRecord,userItemDataRecord.itemMstId,itemNum);
                    break;
            }
            return afterUserUnitDataRecord;
        }
        
        /// <summary>
        /// ユニットのマージ後のデータ
        /// </summary>
        /// <param name="newUserUnitDataRecord">ユニットマージ後のパラメーター</param>
        /// <param name="exp">ユニットのマージ後の経験値</param>
        private void mergeUnit(UserUnitDataRecord newUserUnitDataRecord,int exp)
        {
            // レベルの算出
            int newLevel = newUserUnitDataRecord.unitLevel;
            // exp is the total counted from the start of the current level; the loop spends it one
            // level at a time.
            int newExp   = exp;
            
            // The loop starts at the current level and checks each threshold in turn until the exp
            // runs out or max level is reached.
            for(int level = newUserUnitDataRecord.unitLevel; level <= unitMstRecord.maxLevel; level++)
            {
                // At max level leftover exp is discarded and stored as 0, which SetUnitMergeData
                // reads as a full bar. A unit already at max ends here on the first pass.
                if(level == unitMstRecord.maxLevel)
                {
                    newExp   = 0;
                    newLevel = unitMstRecord.maxLevel;
                    break;
                }
                
                // Example: level 3 with 330 exp, thresholds 100 for level 3, 150 for level 4 and
                // 200 for level 5. The remainders are 230, then 80, then -120, so the result is
                // level 5 with 80 exp.
                int remainder  = newExp - unitLevelMstList[level].exp;
                
                // レベルアップ用の経験値がない場合
                if(remainder < 0)
                {
                    // Not enough for this level's threshold, so the unit stays at this level and
                    // keeps newExp as progress within it.
                    newLevel = level;
                    break;
                }
                
                // ちょうど必要量を使った場合
                if(remainder == 0)
                {
                    // An exact spend moves up one level with 0 exp. If the next level is the max,
                    // it is still at most maxLevel.
                    newLevel = level + 1;
                    newExp   = 0;
                    break;
                }
                
                // レベルが上がる場合は次の経験値が残る
                newExp = remainder;
            }
            
            // マージレベルパラメータ算出
            newUserUnitDataRecord.unitAttack   = UnitLogic.GetUnitAttackParam(unitMstRecord.minAttack,1,newLevel);
            // Base stats are recomputed for the final level from the master minimums through
            // UnitLogic. The additional tasu fields are separate and are not touched here.
            newUserUnitDataRecord.unitDefense  = UnitLogic.GetUnitDefenseParam(unitMstRecord.minDefense,1,newLevel);
            newUserUnitDataRecord.unitPower    = UnitLogic.GetUnitPowerParam(unitMstRecord.minPower,1,newLevel);
            // Level and exp are written last, after the stats have used newLevel.
            newUserUnitDataRecord.unitLevel    = newLevel;
            newUserUnitDataRecord.unitLevelExp = newExp;
        }
        
        /// <summary>
        /// ユニットのマージ(タス)後のデータ
        /// </summary>
        /// <param name="newUserUnitDataRecord">ユニットマージ後のパラメータ</param>
        /// <param name="itemMstId">アイテムのマスタID</param>
        private void mergeTasu(UserUnitDataRecord newUserUnitDataRecord,int itemMstId,int itemNum)
        {
            // マージする(タス)アイテムマスタのデータ
            MergeTasuMstRecord mergeTasuMstData = mergeTasuMstList[itemMstId];
            
            // 各パラメータ処理
            switch((MergeTasuStatus)mergeTasuMstData.status)
            {
                //攻撃タス
                case MergeTasuStatus.Atk:
                    // Adds value times count, truncated to int: value 10 and 3 items adds 30.
                    newUserUnitDataRecord.additionalAttack += (int)(mergeTasuMstData.value * itemNum);
                    // Capped at the master maximum: 40 plus 30 with a max of 60 gives 60, so extra
                    // items are wasted.
                    newUserUnitDataRecord.additionalAttack = Mathf.Min(newUserUnitDataRecord.additionalAttack,unitMstRecord.additionalAttackMax);
                    break;

                //防御タス
                case MergeTasuStatus.Def:
                    newUserUnitDataRecord.additionalDefense += (int)(mergeTasuMstData.value * itemNum);
                    newUserUnitDataRecord.additionalDefense = Mathf.Min(newUserUnitDataRecord.additionalDefense,unitMstRecord.additionalDefenseMax);
                    break;
                
                //力タス
                case MergeTasuStatus.Pow:
                    // Power is added without the int cast used for attack and defense, then capped
                    // the same way.
                    newUserUnitDataRecord.additionalPower += mergeTasuMstData.value * itemNum;
                    newUserUnitDataRecord.additionalPower = Mathf.Min(newUserUnitDataRecord.additionalPower,unitMstRecord.additionalPowerMax);
                    break;
            }
        }
        
        /// <summary>
        /// ユニットのマージ(スキル)後のデータ
        /// </summary>
        /// <param name="newUserUnitDataRecord">ユニットマージ後のパラメータ</param>
        /// <param name="itemMstId">アイテムのマスタID</param>
        private void mergeSkillItem(UserUnitDataRecord newUserUnitDataRecord,int itemMstId,int itemNum)
        {
            // マージ(スキル)素材アイテムのマスタデータ
            MergeSkillExpItemMstAccess mergeSkillExpItemMstAccess = new MergeSkillExpItemMstAccess();
            // Reads the item's skill-exp record with a fresh query instead of the cached
            // mergeSkillExpItemMstList.
            MergeSkillExpItemMstRecord mergeSkillExpItemMstRecord = mergeSkillExpItemMstAccess.GetDataByItemMstId(itemMstId);
            
            UnitSkillMstRecord skillMstData = unitSkillMstList[unitMstRecord.unitSkillMstId];
            
            int exp = 0;
            
            // An item for a different skill gives 0 exp. mergeSkill still runs, so the record is
            // normalized, but no exp is gained.
            if(skillMstData.skillId == mergeSkillExpItemMstRecord.skillId)
            {
                // Gain only: mergeSkill adds the current skillLevelExp itself.
                exp = mergeSkillExpItemMstRecord.exp * itemNum;
            }
            
            mergeSkill(newUserUnitDataRecord, exp);
        }
        
        /// <summary>
        /// ユニットのマージ(スキル)後のデータ
        /// </summary>
        /// <param name="newUserUnitDataRecord">ユニットマージ後のパラメータ</param>
        /// <param name="materialUnitDataList">ユニットマージに使うユニットのユーザユニットID</param>
        private void mergeSkillUnit(UserUnitDataRecord newUserUnitDataRecord,long[] materialUnitDataList)
        {
            // The table is indexed by the material's gainType and then its rarity.
            var mergeSkillExpList = mergeSkillExpMstAccess.GetListData();
            
            int skillId = unitSkillMstList[unitMstRecord.unitSkillMstId].skillId;
            
            int totalExp = 0;
            
            foreach(var  materialUnitData in materialUnitDataList)
            {
                // Each material's record is loaded from storage in turn.
                UserUnitDataRecord userUnitData = userUnitDataAccess.GetUserUnitData(materialUnitData);
                UnitMstRecord unitMstData = unitMstList[userUnitData.unitMstId];

                int materialUnitSkillMstId = unitSkillMstList[unitMstData.unitSkillMstId].skillId;
                
                // スキルが違う場合は処理しない
                if(skillId != materialUnitSkillMstId)
                {
                    // Only materials that share the base unit's skill feed skill exp.
                    continue;
                }
                
                
                float uniqueRatio = 1.0f;
                if(unitMstRecord.unitUniqueId == unitMstData.unitUniqueId)
                {
                    // A material with the same unitUniqueId counts triple: a base of 20 exp
                    // becomes 60.
                    uniqueRatio = 3;
                }
                // Floored per material before summing, so fractions never add up across materials.
                totalExp += Mathf.FloorToInt(mergeSkillExpList[unitMstData.gainType][unitMstData.rarity].exp * uniqueRatio);
            }

            // Passes only the gained exp. mergeSkill adds it to the existing skill exp.
            mergeSkill(newUserUnitDataRecord,totalExp);
        }

        /// <summary>
        /// ユニットのマージ(スキル)後のデータ
        /// </summary>
        /// <param name="newUserUnitDataRecord">ユニットマージ後のパラメータ</param>
        /// <param name="exp">ユニットマージ(スキル)により加算された経験値</param>
        private void mergeSkill(UserUnitDataRecord newUserUnitDataRecord,int exp)
        {
            // レベルの算出
            int newLevel = newUserUnitDataRecord.skillLevel;
            // Unlike mergeUnit, the current skill exp is added here, so callers pass only the
            // gain.
            int newExp   = newUserUnitDataRecord.skillLevelExp + exp;
            
            // The skill cap depends on the unit's rarity.
            int limit = UnitLogic.GetSkillLevelMax(unitMstRecord.rarity);
            
            // Same spending loop as mergeUnit, but with skillLevelMstList thresholds and the
            // rarity-based cap.
            for(int level = newUserUnitDataRecord.skillLevel;level <= limit; level++)
            {
                // At the cap leftover skill exp is dropped and stored as 0.
                if(level == limit)
                {
                    newExp   = 0;
                    newLevel = limit;
                    break;
                }
                
                // Example: skill level 2 with 10 exp and a gain of 50, thresholds 40 for level 2
                // and 30 for level 3. 60-40 leaves 20, and 20-30 is negative, so the result is
                // level 3 with 20 exp.
                int remainder  = newExp - skillLevelMstList[level].exp;
                
                // レベルアップ用の経験値がない場合
                if(remainder < 0)
                {
                    newLevel = level;
                    break;
                }
                
                // ちょうど必要量を使った場合
                if(remainder == 0)
                {
                    // Exactly enough moves up one level with no leftover.
                    newLevel = level + 1;
                    newExp   = 0;
                    break;
                }
                
                // レベルが上がる場合は次の経験値が残る
                newExp = remainder;
            }
            
            newUserUnitDataRecord.skillLevel    = newLevel;
            newUserUnitDataRecord.skillLevelExp = newExp;
        }
        
        /// <summary>
        /// ユニットのマージ用に使う経験値を計算する
        /// </summary>
        /// <returns>マージしたあとの増えたユニットの経験値</returns>
        /// <param name="newUserUnitDataRecord">ユニットマージ後のユニットパラメータ</param>
        /// <param name="materialUnitDataList">マージ素材に使うユニット一覧</param>
        private int calcMergeUnitExp(UserUnitDataRecord newUserUnitDataRecord,long[] materialUnitDataList)
        {
            // マージ素材経験値マスタアクセス
            MergeUnitExpMstAccess mergeUnitExpMstAccess = new MergeUnitExpMstAccess();
            
            // マージ素材経験値マスタ一覧
            var mergeUnitExpMstDataList = mergeUnitExpMstAccess.GetListData();
            
            // マージする前の現在の経験値
            int totalExp = newUserUnitDataRecord.unitLevelExp;

            // 使用ユニットデータ取得
            foreach(long materialUnitData in materialUnitDataList)
            {
                // マージに使用するユニット情報
                UserUnitDataRecord useUserUnitData = userUnitDataAccess.GetUserUnitData(materialUnitData);
                // マージに使用するユニットパラメータを取得する
                UnitMstRecord useUnitMstData = unitMstAccess.GetDataByUnitMstId(useUserUnitData.unitMstId);
                
                // The default multiplier applies when the elements differ.
                float elementRatio = 1.0f;
                
                // 属性が同じ場合は1.5倍
                if(useUnitMstData.element == unitMstRecord.element)
                {
                    // The multiplier comes from UnitLogic.AttributeFactor.
                    elementRatio = UnitLogic.AttributeFactor;
                }               
                // Base exp is taken from the table by the material's gainType and rarity, then
                // scaled and floored: 80 times a factor of 1.5 gives 120.
                totalExp += Mathf.FloorToInt(mergeUnitExpMstDataList[useUnitMstData.gainType][useUnitMstData.rarity].exp * elementRatio);
            }
            // The total includes the starting level exp, ready for mergeUnit.
            return totalExp;
        }
        #endregion


        #region ユニットをマージするのに使用するコインを取る関数
        /// <summary>
        /// ユニットをマージするのに使用するコインを取る
        /// </summary>
        /// <param name="baseUnitLevel">ユニットレベル</param>
        /// <param name="count">マージユニットの数</param>
        public int GetUseGoldByUnit(int baseUnitLevel,int count)
        {
            // Looks up the gold row for this level from storage instead of the cached
            // unitMergeGoldMstList, so it works without initialization.
            UnitMergeGoldMstRecord mergeGoldMstRecord = unitMergeGoldMstAccess.GetDataByLevel(baseUnitLevel);
            // Per-unit gold times count: 100 and 4 units gives 400.
            return mergeGoldMstRecord.unitGold * count;
        }
        #endregion

        #region アイテムを何回マージ可能か計算する関数
        /// <summary>
        /// マージアイテムを何回使うのか
        /// </summary>
        /// <returns>The need item count.</returns>
        public int GetNeedItemCount(UserUnitDataRecord beforeUserUnitData,int materialItemData)
        {

            // 連続して使用できる数
            int count = 0;

            // Only positive ids are counted. The unit path passes 0 and the no-item case is -1,
            // and both give 0.
            if(materialItemData > 0)
            {
                // Relies on itemMstRecord and userItemDataRecord loaded by InitializeItem.
                switch((CategoryType)itemMstRecord.categoryType)
                {
                    case CategoryType.Power:
                        // Reads the cached userUnitDataRecord, which is the same object
                        // SetUnitMergeData passes in as the before record.
                        if(userUnitDataRecord.unitLevel < unitMstRecord.maxLevel)
                        {
                            
                            // 次のレベルからMAXまでの必要経験値計
                            int remainExp = 0;
                            
                            // 現在のレベルからレベルアップまでの余剰値
                            int remainder = unitLevelMstList[userUnitDataRecord.unitLevel].exp - userUnitDataRecord.unitLevelExp;
                            
                            // MAXレベルまでに必要な経験値を算出するために現在のレベルの次から使用する
                            int nextLevel = userUnitDataRecord.unitLevel + 1;
                            // At maxLevel-1 there are no further thresholds to add.
                            if(nextLevel < unitMstRecord.maxLevel)
                            {
                                // Adds the thresholds of every level after the current one up to
                                // maxLevel-1, which is the exp still needed to reach max level.
                                for(int level = nextLevel; level < unitMstRecord.maxLevel; level++)
                                {
                                    remainExp += unitLevelMstList[level].exp;
                                }
                            }
                            
                            // 必要素材アイテムに変換するマスタから経験値を算出
                            MergeUnitExpItemMstRecord mergeUnitExpItemMstRecord = mergeUnitExpItemMstList[userItemDataRecord.itemMstId];
                            
                            // The count is rounded up so the last item covers any shortfall. For
                            // example, level 48 of 50 with 30 exp, thresholds 500 and 600, and 300
                            // per item: (470+600)/300 = 3.57, rounded up to 4.
                            count = Mathf.CeilToInt((float)(remainder + remainExp)/(float)mergeUnitExpItemMstRecord.exp);
                        }
                        else
                        {
                            // A unit at max level gains nothing from exp items.
                            count = 0;
                        }
                        break;

                    case CategoryType.Tasu:
                        MergeTasuMstRecord mergeTasuMstRecord = mergeTasuMstList[userItemDataRecord.itemMstId];
                        switch((MergeTasuStatus)mergeTasuMstRecord.status)
                        {
                            //攻撃タス
                            case MergeTasuStatus.Atk:
                                // The remaining headroom divided by per-item value, rounded up:
                                // (60-40)/15 = 1.33, so 2 items.
                                count = Mathf.CeilToInt((unitMstRecord.additionalAttackMax - beforeUserUnitData.additionalAttack)/(float)mergeTasuMstRecord.value);
                                break;
                            
                            //防御タス
                            case MergeTasuStatus.Def:
                                count = Mathf.CeilToInt((unitMstRecord.additionalDefenseMax - beforeUserUnitData.additionalDefense)/(float)mergeTasuMstRecord.value);
                                break;
                            
                            //力タス
                            case MergeTasuStatus.Pow:
                                count = Mathf.CeilToInt((unitMstRecord.additionalPowerMax - beforeUserUnitData.additionalPower)/(float)mergeTasuMstRecord.value);
                                break;
                        }
                        break;
                        
                    // マージ(スキル)素材
                    case CategoryType.SpecialSkill:
                        // A skill already at its rarity cap needs no items, and count stays 0.
                        if(userUnitDataRecord.skillLevel < UnitLogic.GetSkillLevelMax(unitMstRecord.rarity))
                        {
                            
                            // 次のレベルからMAXまでの必要経験値
                            int remainExp = 0;
                            
                            // 現在のレベルからレベルアップまでの余剰値
                            int remainder = skillLevelMstList[userUnitDataRecord.skillLevel].exp - userUnitDataRecord.skillLevelExp;
                            
                            // MAXレベルまでに必要な経験値を算出するために現在のレベルの次から使用する
                            int nextLevel = userUnitDataRecord.skillLevel + 1;
                            if(nextLevel < UnitLogic.GetSkillLevelMax(unitMstRecord.rarity))
                            {
                                // Sums the skill thresholds from the level after the current one
                                // up to cap-1, as in the Power case.
                                for(int level = nextLevel; level < UnitLogic.GetSkillLevelMax(unitMstRecord.rarity); level++)
                                {
                                    remainExp += skillLevelMstList[level].exp;
                                }
                            }

                            // 必要素材アイテムに変換するマスタから経験値を算出
                            MergeSkillExpItemMstRecord mergeSkillExpItemMstRecord = mergeSkillExpItemMstList[itemMstRecord.itemMstId];
                            
                            UnitSkillMstRecord skillMstData = unitSkillMstList[unitMstRecord.unitSkillMstId];
                            // An item for a different skill leaves count at 0, matching
                            // mergeSkillItem, which grants it no exp.
                            if(skillMstData.skillId == mergeSkillExpItemMstRecord.skillId)
                            {
                                // Rounded up as in the Power case, using the item's skill exp per
                                // use.
                                count = Mathf.CeilToInt((float)(remainder + remainExp)/(float)mergeSkillExpItemMstRecord.exp);
                            }
                        }
                        break;
                }
                
                // Limited to the number of items owned: 4 needed but 2 held gives 2.
                count = Mathf.Min(count,userItemDataRecord.itemNum);
            }
            // 0 when no item is selected, nothing more is needed, or the item does not apply.
            return count;
        }
        #endregion
    }
}
