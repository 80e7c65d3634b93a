/*
 * Builds, for each opposing unit, how much this unit lowers attack and power when facing that
 * unit's element, and serves the result per player. Each opponent gets exactly one Entity. It
 * comes either from the best matching master record or, when none matches, holds converted zero
 * rates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Ralvizo
{
    [Serializable]
    public class AbilityElementDefense
    {
        [SerializeField] protected List<Entity> paramList;
        
        public AbilityElementDefense(List<int> idList, List<UnitAbilityElementDefenseMstRecord> abilityMstList, List<BattleUserUnitDataRecord> otherUserUnitList)
        {
            paramList = new List<Entity>();

            foreach (var otherUserUnit in otherUserUnitList)
            {
                // Records must be in idList and share the opponent's element, and the highest
                // subRateAttack + subRatePower is kept. On a tie, OrderByDescending is stable, so
                // the earlier record stays first. For (5, 5) and (12, 0) the sums are 10 and 12,
                // so the second wins.
                var myUnitAbilityMst = abilityMstList
                    .Where(record => idList.Contains(record.abilityMstId))
                    .Where(record => record.elementType == otherUserUnit.element)
                    .OrderByDescending(record => record.subRateAttack + record.subRatePower)
                    .FirstOrDefault();
    
                if (myUnitAbilityMst != null)
                {
                    paramList.Add(new Entity(myUnitAbilityMst, otherUserUnit));
                }
                else
                {
                    paramList.Add(new Entity(otherUserUnit));
                }
            }
        }
        
        public Entity Get(PlayerModel player)
        {
            // Looks up by the player's UserId. If no opponent entry has it, the default struct
            // comes back with userId 0 and raw zero fields.
            return paramList
                .Where(entity => entity.UserId == player.UserId)
                .FirstOrDefault();
        }
        
        [Serializable]
        public struct Entity
        {
            [SerializeField] private int userId;
            [SerializeField] private float subRateAttack;
            [SerializeField] private float subRatePower;

            public Entity(BattleUserUnitDataRecord otherUserUnit)
            {
                userId = otherUserUnit.userId;
                subRateAttack = BattleCalcLogic.convertByByteReverse(0.0f);
                subRatePower = BattleCalcLogic.convertByByteReverse(0.0f);
            }
            
            public Entity(UnitAbilityElementDefenseMstRecord myUnitAbilityMst, BattleUserUnitDataRecord otherUserUnit)
            {
                userId = otherUserUnit.userId;
                // Percent to fraction: 12 becomes 0.12 before conversion.
                subRateAttack = BattleCalcLogic.convertByByteReverse(myUnitAbilityMst.subRateAttack / 100.0f);
                subRatePower = BattleCalcLogic.convertByByteReverse(myUnitAbilityMst.subRatePower / 100.0f);
            }

            public int UserId
            {
                get { return userId; }
            }

            public float SubRateAttack
            {
                get { return BattleCalcLogic.convertByByteReverse(subRateAttack); }
            }

            public float SubRatePower
            {
                get { return BattleCalcLogic.convertByByteReverse(subRatePower); }
            }
        }
    }
}
