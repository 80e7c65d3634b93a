/*
 * Builds, for each opposing unit, the attack and power bonus rates this unit gains against that
 * unit's element, and lets battle code look them up by player. The constructor picks one master
 * record per opponent and wraps it in an Entity. Opponents with no matching record still get an
 * Entity with zero rates, so every opponent has an entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Ralvizo
{
    [Serializable]
    public class AbilityElementAttack
    {
        [SerializeField] protected List<Entity> paramList;
        
        public AbilityElementAttack(List<int> idList, List<UnitAbilityElementAttackMstRecord> abilityMstList, List<BattleUserUnitDataRecord> otherUserUnitList)
        {
            paramList = new List<Entity>();

            foreach (var otherUserUnit in otherUserUnitList)
            {
                // Among records whose id is in idList and whose elementType equals the opponent's
                // element, the one with the largest addRateAttack + addRatePower wins. For (10, 5)
                // and (8, 10) the sums are 15 and 18, so the second is chosen.
                var myUnitAbilityMst = abilityMstList
                    .Where(record => idList.Contains(record.abilityMstId))
                    .Where(record => record.elementType == otherUserUnit.element)
                    .OrderByDescending(record => record.addRateAttack + record.addRatePower)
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
            // Matches on UserId, and the first entry wins. With no match, FirstOrDefault yields a
            // default Entity rather than null, because Entity is a struct.
            return paramList
                .Where(entity => entity.UserId == player.UserId)
                .FirstOrDefault();
        }
        
        [Serializable]
        public struct Entity
        {
            [SerializeField] private int userId;
            [SerializeField] private float addRateAttack;
            [SerializeField] private float addRatePower;

            public Entity(BattleUserUnitDataRecord otherUserUnit)
            {
                userId = otherUserUnit.userId;
                addRateAttack = BattleCalcLogic.convertByByteReverse(0.0f);
                addRatePower = BattleCalcLogic.convertByByteReverse(0.0f);
            }

            public Entity(UnitAbilityElementAttackMstRecord myUnitAbilityMst, BattleUserUnitDataRecord otherUserUnit)
            {
                userId = otherUserUnit.userId;
                // Master rates are percentages, so 8 becomes 0.08 before conversion.
                addRateAttack = BattleCalcLogic.convertByByteReverse(myUnitAbilityMst.addRateAttack / 100.0f);
                addRatePower = BattleCalcLogic.convertByByteReverse(myUnitAbilityMst.addRatePower / 100.0f);
            }

            public int UserId
            {
                get { return userId; }
            }

            public float AddRateAttack
            {
                get { return BattleCalcLogic.convertByByteReverse(addRateAttack); }
            }

            public float AddRatePower
            {
                get { return BattleCalcLogic.convertByByteReverse(addRatePower); }
            }
        }
    }
}
