/*
 * Gathers the result of a solo battle: per-user battle stats, an optional first-clear reward, and
 * item and currency reward lists that reuse the entity structs from BattleResultRewardDataModel.
 * Each of the three InitializeData overloads sets a different subset of these. Whatever an
 * overload leaves out keeps its previous value, so on a fresh model a struct stays all zero and a
 * list stays null. Readers use the four read-only properties after initialization.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Ralvizo
{
    public class BattleResultSoloModel
    {
        private BattleResultSoloUserDataEntity battleResultSoloUserData;
        private BattleResultSoloFirstClearRewardDataEntity battleResultSoloFirstClearRewardData;
        private List<BattleResultRewardDataModel.BattleResultRewardDataEntity> battleResultRewardItemDataRecordList;
        private List<BattleResultRewardDataModel.BattleResultRewardItemExDataEntity> battleResultRewardItemExDataRecordList;

        /// <summary>
        /// The two struct-typed properties return copies, so editing a field on the returned value
        /// does not change the model.
        /// </summary>
        public BattleResultSoloUserDataEntity BattleResultSoloUserData { get { return battleResultSoloUserData; } }
        public BattleResultSoloFirstClearRewardDataEntity BattleResultSoloFirstClearRewardData { get { return battleResultSoloFirstClearRewardData; } }
        public List<BattleResultRewardDataModel.BattleResultRewardDataEntity> BattleResultRewardItemDataRecordList { get { return battleResultRewardItemDataRecordList; } }
        public List<BattleResultRewardDataModel.BattleResultRewardItemExDataEntity> BattleResultRewardItemExDataRecordList { get { return battleResultRewardItemExDataRecordList; } }

        /// <summary>
        /// Sets only the user stats; the reward lists and the first-clear reward are left as they
        /// were.
        /// </summary>
        public void InitializeData(BattleResultSoloUserDataRecord battleResultSoloUserData)
        {
            this.battleResultSoloUserData = new BattleResultSoloUserDataEntity(battleResultSoloUserData);
        }

        /// <summary>
        /// Used when there is no first-clear reward. battleResultSoloFirstClearRewardData is not
        /// assigned here, so it keeps its prior value, which is all zero on a fresh model.
        /// </summary>
        public void InitializeData(BattleResultSoloUserDataRecord battleResultSoloUserData,
                                   List<BattleResultRewardItemDataRecord> battleResultRewardDataRecord,
                                   List<BattleResultRewardItemExDataRecord> battleResultRewardItemExDataRecord)
        {
            this.battleResultSoloUserData = new BattleResultSoloUserDataEntity(battleResultSoloUserData);


            battleResultRewardItemDataRecordList = getBattleResultRewardDataEntityList(battleResultRewardDataRecord);
            battleResultRewardItemExDataRecordList = getBattleResultRewardItemExDataEntityList(battleResultRewardItemExDataRecord);
        }

        /// <summary>
        /// Full form. Both reward lists are rebuilt as new lists through the helper methods below,
        /// so lists fetched earlier are not updated.
        /// </summary>
        public void InitializeData(BattleResultSoloUserDataRecord battleResultSoloUserData,
                                   BattleResultSoloFirstClearRewardDataRecord battleResultSoloFirstClearRewardData,
                                   List<BattleResultRewardItemDataRecord> battleResultRewardDataRecord,
                                   List<BattleResultRewardItemExDataRecord> battleResultRewardItemExDataRecord)
        {
            this.battleResultSoloUserData = new BattleResultSoloUserDataEntity(battleResultSoloUserData);
            this.battleResultSoloFirstClearRewardData = new BattleResultSoloFirstClearRewardDataEntity(battleResultSoloFirstClearRewardData);

            battleResultRewardItemDataRecordList = getBattleResultRewardDataEntityList(battleResultRewardDataRecord);
            battleResultRewardItemExDataRecordList = getBattleResultRewardItemExDataEntityList(battleResultRewardItemExDataRecord);
        }

        /// <summary>
        /// Converts each record, in order, into a BattleResultRewardDataEntity. The argument must
        /// be non-null because Count is read directly; an empty list gives an empty result.
        /// </summary>
        private List<BattleResultRewardDataModel.BattleResultRewardDataEntity> getBattleResultRewardDataEntityList(List<BattleResultRewardItemDataRecord> battleResultRewardDataRecord)
        {
            List<BattleResultRewardDataModel.BattleResultRewardDataEntity> returnList = new List<BattleResultRewardDataModel.BattleResultRewardDataEntity>();
            for (var i = 0; i < battleResultRewardDataRecord.Count; i++)
            {
                BattleResultRewardDataModel.BattleResultRewardDataEntity battleResultRewardDataEntity = new BattleResultRewardDataModel.BattleResultRewardDataEntity(battleResultRewardDataRecord[i]);
                returnList.Add(battleResultRewardDataEntity);
            }
            return returnList;
        }

        /// <summary>
        /// Same conversion for the currency reward records, producing
        /// BattleResultRewardItemExDataEntity values in input order.
        /// </summary>
        private List<BattleResultRewardDataModel.BattleResultRewardItemExDataEntity> getBattleResultRewardItemExDataEntityList(List<BattleResultRewardItemExDataRecord> battleResultRewardItemExDataRecord)
        {
            List<BattleResultRewardDataModel.BattleResultRewardItemExDataEntity> returnList = new List<BattleResultRewardDataModel.BattleResultRewardItemExDataEntity>();
            for (var i = 0; i < battleResultRewardItemExDataRecord.Count; i++)
            {
                BattleResultRewardDataModel.BattleResultRewardItemExDataEntity battleResultRewardItemExDataEntity = new BattleResultRewardDataModel.BattleResultRewardItemExDataEntity(battleResultRewardItemExDataRecord[i]);
                returnList.Add(battleResultRewardItemExDataEntity);
            }
            return returnList;
        }

        // それぞれのレコード１つずつに格納する
        public struct BattleResultSoloUserDataEntity
        {
            public int userId;
            public int spentTime;
            public int killCount;
            public int beKilledCount;
            public int damagePoint;
            /// <summary>
            /// The two flags are stored independently. The InitializeData overload the caller
            /// picks, not isFirstCleared, decides whether first-clear reward data is set.
            /// </summary>
            public bool isCleared;
            public bool isFirstCleared;

            /// <summary>
            /// Copies each stat field from the record unchanged. A NullReferenceException while
            /// doing so is logged and sends the player to the home page via BattleEntryLogic, and
            /// the constructor still returns.
            /// </summary>
            public BattleResultSoloUserDataEntity(BattleResultSoloUserDataRecord record)
            {
                try
                {
                    this.userId = record.userId;
                    this.spentTime = record.spentTime;
                    this.killCount = record.killCount;
                    this.beKilledCount = record.beKilledCount;
                    this.damagePoint = record.damagePoint;
                    this.isCleared = record.isCleared;
                    this.isFirstCleared = record.isFirstCleared;
                }
                catch (System.NullReferenceException)
                {
                    ValbeTec.StaticUnityLoggerT<Debug>.LogWarning("BattleResultSoloUserData 取得失敗");
                    BattleEntryLogic.TransitToHomePage();
                }
            }
        }

        public struct BattleResultSoloFirstClearRewardDataEntity
        {
            public int battleDataId;
            public int userId;
            public int rewardType;
            public int itemId;
            public int count;

            /// <summary>
            /// Copies the five fields one to one, including battleDataId, which the other reward
            /// entities do not carry; failure handling matches the user stats entity.
            /// </summary>
            public BattleResultSoloFirstClearRewardDataEntity(BattleResultSoloFirstClearRewardDataRecord record)
            {
                try
                {
                    this.battleDataId = record.battleDataId;
                    this.userId = record.userId;
                    this.rewardType = record.rewardType;
                    this.itemId = record.itemId;
                    this.count = record.count;
                }
                catch (System.NullReferenceException)
                {
                    ValbeTec.StaticUnityLoggerT<Debug>.LogWarning("BattleResultSoloFirstClearRewardData 取得失敗");
                    BattleEntryLogic.TransitToHomePage();
                }
                
            }
        }   
    }
}
