/*
 * Computes a unit's extra break count once, at construction, from its own break stat and an
 * ability break record. The value stays in converted form until AddBreaks reads it back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Ralvizo
{
    /// <summary>
    /// ユニットアビリティブレイク情報
    /// </summary>
    [Serializable]
    public class AbilityBreak
    {
        [SerializeField] private float addBreaks;
        
        public AbilityBreak(List<int> idList, List<UnitAbilityBreakMstRecord> abilityMstList, BattleUserUnitDataRecord myUserUnit)
        {
            if (idList.Count > 0)
            {
                // Only the first record in list order whose abilityMstId is in idList is used.
                // With breaks 10 and addRate 20, the value is 10 * 0.2 = 2.
                var breakMst = abilityMstList.Where(record => idList.Contains(record.abilityMstId)).FirstOrDefault();
                // 能力値はencrypt bytesで暗号化されている。そのため、計算時にconvertByByteReverseで元の値に戻してから演算する。
                addBreaks = BattleCalcLogic.convertByByteReverse(myUserUnit.breaks * (breakMst.addRate / 100.0f));
            }
            else
            {
                addBreaks = BattleCalcLogic.convertByByteReverse(0.0f);
            }
        }
        
        public float AddBreaks
        {
            get { return BattleCalcLogic.convertByByteReverse(addBreaks); }
        }
    }
}
