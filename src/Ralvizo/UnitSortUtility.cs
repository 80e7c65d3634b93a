/*
 * Each method takes and returns an IEnumerable, so callers can chain the filters and finish with
 * the sort. All of it is deferred LINQ: nothing is evaluated until the result is enumerated, and
 * the pass lists captured by the lambdas are read at that moment, so changes to them before
 * enumeration change the result.
 */
using System.Collections.Generic;
using System.Linq;

namespace Ralvizo
{
    /// <summary>
    /// Filters and sort of the unit lists, driven by the choices of UnitSortMenuModel. An empty
    /// pass list sets no condition.
    /// </summary>
    public static class UnitSortUtility
    {
        public static IEnumerable<UnitIconButtonModel> filterAttributeType(IEnumerable<UnitIconButtonModel> query, List<int> elementPassList)
        {
            // A null list is treated the same as an empty one.
            if (elementPassList == null || elementPassList.Count == 0)
            {
                return query;
            }
            // A unit passes only if its element equals one listed value; with {1, 3}, an element
            // of 2 is dropped.
            return query.Where(model => elementPassList.Contains(model.UnitMst.element));
        }

        public static IEnumerable<UnitIconButtonModel> filterSkillType(IEnumerable<UnitIconButtonModel> query, List<int> skillPassList)
        {
            if (skillPassList == null || skillPassList.Count == 0)
            {
                return query;
            }
            // Matches on the model's skillId, one listed value required.
            return query.Where(model => skillPassList.Contains(model.skillId));
        }

        /// <summary>
        /// abilityPassList[i] pairs with trapPassList[i]. A unit passes when one of its abilities
        /// has a listed type; for the trap durability ability (1) its trap type must match too.
        /// </summary>
        public static IEnumerable<UnitIconButtonModel> filterAbilityType(IEnumerable<UnitIconButtonModel> query, List<int> abilityPassList, List<int> trapPassList)
        {
            if (abilityPassList == null || abilityPassList.Count == 0)
            {
                return query;
            }
            return query.Where(model =>
            {
                // trapType is read with the same slot index as abilityType, so it must be at least
                // as long. trapPassList[i] is read only when abilityPassList[i] is TrapDurability,
                // so it needs an entry at each such index. Example: with TrapDurability listed
                // alongside trap 2, a unit whose slot holds TrapDurability with trap 4 does not
                // pass on that slot, and the search moves on to its other slots.
                for (int slot = 0; slot < model.abilityType.Length; slot++)
                {
                    for (int i = 0; i < abilityPassList.Count; i++)
                    {
                        if (model.abilityType[slot] != abilityPassList[i])
                        {
                            continue;
                        }
                        // Any ability type other than TrapDurability passes on the type alone, and
                        // its paired trap entry is ignored.
                        if (abilityPassList[i] != (int)AbilityType.TrapDurability || model.trapType[slot] == trapPassList[i])
                        {
                            return true;
                        }
                    }
                }
                // Reached when no slot matched, including when abilityType is empty.
                return false;
            });
        }

        /// <summary>
        /// Orders by the column; the order is kept for equal values and for None.
        /// </summary>
        public static IEnumerable<UnitIconButtonModel> sortColumnType(IEnumerable<UnitIconButtonModel> query, SortColumnTypeForUnit columnType, SortType sortType)
        {
            // None on either the column or the direction returns the input in its current order.
            if (columnType == SortColumnTypeForUnit.None || sortType == SortType.None)
            {
                return query;
            }
            switch (columnType)
            {
                case SortColumnTypeForUnit.CreateTime:
                    // Each case picks one key; OrderBy evaluates it once per element.
                    return order(query, model => model.UserUnitData.createdTime, sortType);
                case SortColumnTypeForUnit.Rarity:
                    return order(query, model => model.UnitMst.rarity, sortType);
                case SortColumnTypeForUnit.Level:
                    return order(query, model => model.UserUnitData.unitLevel, sortType);
                case SortColumnTypeForUnit.Hp:
                    return order(query, model => model.UserUnitData.unitHp, sortType);
                case SortColumnTypeForUnit.Atk:
                    // Attack, defense and power sort by base plus additional, so 120 + 30 ranks as
                    // 150.
                    return order(query, model => model.UserUnitData.unitAttack + model.UserUnitData.additionalAttack, sortType);
                case SortColumnTypeForUnit.Def:
                    return order(query, model => model.UserUnitData.unitDefense + model.UserUnitData.additionalDefense, sortType);
                case SortColumnTypeForUnit.Pow:
                    return order(query, model => model.UserUnitData.unitPower + model.UserUnitData.additionalPower, sortType);
                case SortColumnTypeForUnit.Luck:
                    return order(query, model => model.UserUnitData.unitLuck, sortType);
                case SortColumnTypeForUnit.Type:
                    return order(query, model => model.UnitMst.type, sortType);
                case SortColumnTypeForUnit.Element:
                    return order(query, model => model.UnitMst.element, sortType);
                case SortColumnTypeForUnit.Jump:
                    return order(query, model => model.UnitMst.jumpType, sortType);
                // A column with no case here also leaves the order unchanged.
                default:
                    return query;
            }
        }

        private static IEnumerable<UnitIconButtonModel> order<TKey>(IEnumerable<UnitIconButtonModel> query, System.Func<UnitIconButtonModel, TKey> key, SortType sortType)
        {
            // Only Desc sorts descending; every other value reaching here sorts ascending.
            return sortType == SortType.Desc ? query.OrderByDescending(key) : query.OrderBy(key);
        }
    }
}
