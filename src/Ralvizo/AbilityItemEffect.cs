/*
 * Holds the item effect ability records that apply to a unit and scales stage item durations and
 * heart recovery by them. Each query maps the item type to an effect kind and takes the largest
 * effectValue for that kind as a multiplier. It falls back to 1.0 when none is positive, then
 * multiplies the stage's base value read from the StageItemEntity singleton.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Ralvizo
{
    /// <summary>
    /// ユニットアビリティアイテム効果情報
    /// </summary>
    [Serializable]
    public class AbilityItemEffect
    {
        [SerializeField] private List<UnitAbilityItemEffectMstRecord> mstList;

        public AbilityItemEffect(List<int> idList, List<UnitAbilityItemEffectMstRecord> abilityMstList)
        {
            if (idList.Count > 0)
            {
                var items = abilityMstList.Where(record => idList.Contains(record.abilityMstId)).ToList(); // アビリティのMstを取得する
                mstList = items;
            }
            else
            {
                // With no ability ids the list is empty, so every effect value lookup returns 0
                // and the multipliers fall back to 1.0.
                mstList = new List<UnitAbilityItemEffectMstRecord>();
            }
        }

        /// <summary>
        /// 持続時間取得
        /// </summary>
        public float GetDurationTime(BattleItemType type)
        {
            var itemEffectType = getBattleItemEffectType(type);
            var unitey = GetEffectValue(itemEffectType);
            // Unlike the element abilities, effectValue is used as a direct multiplier, not a
            // percentage. With SuperStarSec 8 and effectValue 1.5, the duration is 12.
            unitey = unitey > 0 ? unitey : 1.0f;
            switch (type)
            {
                //スーパースター
                case BattleItemType.SuperStar:
                    {
                        return RalvizoSingletonMonoBehaviour<StageItemEntity>.Instance.SuperStarSec * unitey;
                    }
                //スーパーキノコ
                case BattleItemType.SuperMushrooms:
                    {
                        return RalvizoSingletonMonoBehaviour<StageItemEntity>.Instance.SuperMushroomsSec * unitey;
                    }
                //ステルス透明薬
                case BattleItemType.StealthTransparency:
                    {
                        return RalvizoSingletonMonoBehaviour<StageItemEntity>.Instance.StealthTransparencySec * unitey;
                    }
                //無限ジャンプ
                case BattleItemType.InfiniteJump:
                    {
                        return RalvizoSingletonMonoBehaviour<StageItemEntity>.Instance.InfiniteJumpSec * unitey;
                    }
                // Heart items and None map to the Recovery kind and so also land here, returning
                // 0.
                default:
                    return 0;
            }
        }
        
        /// <summary>
        /// 回復量取得
        /// </summary>
        public int GetRecoveryRate(BattleItemType type)
        {
            var itemEffectType = getBattleItemEffectType(type);
            var unitey = GetEffectValue(itemEffectType);
            unitey = unitey > 0 ? unitey : 1.0f;
            switch (type)
            {
                // 小ハート
                case BattleItemType.HeartHalf:
                    {
                        // The cast truncates: RecoverySmallRate 30 times 1.25 gives 37.5, returned
                        // as 37.
                        return (int)(RalvizoSingletonMonoBehaviour<StageItemEntity>.Instance.RecoverySmallRate * unitey);
                    }
                // 大ハート
                case BattleItemType.HeartAll:
                    {
                        return (int)(RalvizoSingletonMonoBehaviour<StageItemEntity>.Instance.RecoveryBigRate * unitey);
                    }
                // None stands for the stage's own heart pickup, which getBattleItemEffectType also
                // treats as Recovery.
                case BattleItemType.None:
                    {
                        return (int)(RalvizoSingletonMonoBehaviour<StageItemEntity>.Instance.RecoveryStageHeartRate * unitey);
            
                    }
                // Time items and any other type get 1.
                default:
                    {
                        return 1;
                    }
            }
        }

        /// <summary>
        /// 効果値取得
        /// </summary>
        public float GetEffectValue(BattleItemEffectType effectType)
        {
            // Returns the highest effectValue among records of this kind, with the kind compared
            // as an int. With no such record, FirstOrDefault gives 0.
            return mstList
                .Where(record => record.effectType == (int) effectType)
                .OrderByDescending(record => record.effectValue)
                .Select(record => record.effectValue)
                .FirstOrDefault();
        }

        private BattleItemEffectType getBattleItemEffectType(BattleItemType type)
        {
            switch (type)
            {
                case BattleItemType.None:
                case BattleItemType.HeartHalf:
                case BattleItemType.HeartAll:
                    return BattleItemEffectType.Recovery;
                case BattleItemType.SuperStar:
                case BattleItemType.StealthTransparency:
                case BattleItemType.SuperMushrooms:
                case BattleItemType.InfiniteJump:
                    return BattleItemEffectType.Time;
                // Any other type maps to BattleItemEffectType.None, and both callers then reach
                // their default branch, so the multiplier is not applied.
                default:
                    return BattleItemEffectType.None;
            }
        }
    }
}
