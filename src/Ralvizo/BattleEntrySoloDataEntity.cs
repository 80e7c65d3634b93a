/*
 * Static selection shared between screens: a stage entry's click stores the chosen category and
 * stage here, and row building reads the history list, which must be set beforehand.
 */
using System.Collections.Generic;
using UniRx;
using UnityEngine;

namespace Ralvizo
{
    public static class BattleEntrySoloDataEntity
    {
        public static BattleTopEntity.BattleSoloCategoryMstEntity battleSoloCategoryMstEntity { get; set; }
        public static BattleTopEntity.BattleSoloMstEntity battleSoloMstEntity { get; set; }
        public static List<BattleSoloUserHistoryDataRecord> BattleSoloUserHistoryDataList { get; set; }
        public static List<BattleSoloRewardMstRecord> BattleSoloRewardMstList { get; set; }
        public static List<BattleSoloMstRecord> BattleSoloMstList { get; set; }
    }
}
