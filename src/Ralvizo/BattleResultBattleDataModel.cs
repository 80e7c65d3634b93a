/*
 * Builds and holds the battle figures that a result screen reads. A battle record, and optionally
 * a master record, are copied into a serializable struct. InitializeData stores that struct in a
 * field, and the read-only property returns it. The constructors copy the ids, rule type and match
 * type, and take format from the master record or set it to 0. If a needed record is null, the
 * constructor logs a warning and sends the app to the home page instead of throwing.
 */
#define ENABLE_VALBETEC
using UnityEngine;

namespace Ralvizo
{
    public class BattleResultBattleDataModel
    {
        #region SerializeField

        [SerializeField]
        private BattleResultBattleDataEntity battleResultBattleData;

        #endregion
        [System.Serializable]
        public struct BattleResultBattleDataEntity
        {
            public int battleDataId;
            public int battleMstId;
            public int format;
            public int ruleType;
            public int matchType;

            //試合結果画面専用
            public BattleResultBattleDataEntity(BattleDataRecord battleDataRecord, BattleMstRecord battleMstRecord)
            {
                // Zeroing the whole struct first gives every field a value even when the try block
                // stops early. For example, with a null master record, battleDataId and
                // battleMstId are set while format, ruleType and matchType stay 0.
                this = default(BattleResultBattleDataEntity);
                try
                {
                    battleDataId = battleDataRecord.battleDataId;
                    battleMstId = battleDataRecord.battleMstId;
                    format = battleMstRecord.format;
                    ruleType = battleDataRecord.ruleType;
                    matchType = battleDataRecord.matchType;
                }
                catch (System.NullReferenceException)
                {
                    ValbeTec.StaticUnityLoggerT<Debug>.LogWarning("BattleResultBattleData 取得失敗");
                    BattleEntryLogic.TransitToHomePage();
                }
            }

            //試合結果画面専用
            public BattleResultBattleDataEntity(BattleDataRecord battleDataRecord)
            {
                this = default(BattleResultBattleDataEntity);
                try
                {
                    battleDataId = battleDataRecord.battleDataId;
                    battleMstId = battleDataRecord.battleMstId;
                    // With no master record to read, format is always 0 in this overload.
                    format = 0;
                    ruleType = battleDataRecord.ruleType;
                    matchType = battleDataRecord.matchType;
                }
                catch (System.NullReferenceException)
                {
                    ValbeTec.StaticUnityLoggerT<Debug>.LogWarning("BattleResultBattleData 取得失敗");
                    BattleEntryLogic.TransitToHomePage();
                }
            }
        }
        
        /// <summary>
        /// [試合結果画面専用]
        /// </summary>
        public void InitializeData(BattleDataRecord battleDataRecord, BattleMstRecord battleMstRecord)
        {
            battleResultBattleData = new BattleResultBattleDataEntity(battleDataRecord, battleMstRecord);
        }

        /// <summary>
        /// [試合結果画面専用]
        /// </summary>
        public void InitializeData(BattleDataRecord battleDataRecord)
        {
            battleResultBattleData = new BattleResultBattleDataEntity(battleDataRecord);
        }
        
        public BattleResultBattleDataEntity BattleResultBattleData
        {
            get { return battleResultBattleData; }
        }
    }
}
