/*
 * Turns the reward records for a finished battle into serializable entity structs: item rewards,
 * in-game currency (ex) rewards, and the user's rank and experience before and after the battle.
 * One of the two InitializeData overloads runs first; it rebuilds the lists it covers and the rank
 * log, and the three properties then hand them out. The overload without item records leaves the
 * item reward list as it was, which is null if the full overload never ran.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Ralvizo
{
    public class BattleResultRewardDataModel
    {
        [SerializeField] private List<BattleResultRewardDataEntity> battleResultRewardDataList;
        [SerializeField] private List<BattleResultRewardItemExDataEntity> battleResultRewardItemExDataList;
        [SerializeField] private BattleUserRankLogEntity battleUserRankLog;

        /// <summary>
        /// Both list arguments must be non-null, because their Count is read without a check; empty
        /// lists just give empty entity lists. Each call allocates new lists, so a list fetched
        /// earlier from a property keeps the old contents.
        /// </summary>
        public void InitializeData(List<BattleResultRewardItemDataRecord> battleResultRewardDataRecord, List<BattleResultRewardItemExDataRecord> battleResultRewardItemExDataRecord, BattleUserRankLogRecord battleUserRankLogRecord)
        {
            // 「バトルシーンの報酬データ」を instantiate →battleResultRewardItemDataRecord → BattleResultRewardItemDataRecordListの保存先初期化
            battleResultRewardDataList = new List<BattleResultRewardDataEntity>();

            for(int i = 0; i < battleResultRewardDataRecord.Count; i++)
            {
                BattleResultRewardDataEntity battleResultRewardDataEntity = new BattleResultRewardDataEntity(battleResultRewardDataRecord[i]);
                battleResultRewardDataList.Add(battleResultRewardDataEntity);
            }

            // 「バトルシーンの報酬データ(ゲーム内通貨)」を instantiate →battleResultRewardItemExDataRecord → BattleResultRewardItemExDataRecordListの保存先初期化
            battleResultRewardItemExDataList = new List<BattleResultRewardItemExDataEntity>();

            for (int i = 0; i < battleResultRewardItemExDataRecord.Count; i++)
            {
                BattleResultRewardItemExDataEntity battleResultRewardItemExDataEntity = new BattleResultRewardItemExDataEntity(battleResultRewardItemExDataRecord[i]);
                battleResultRewardItemExDataList.Add(battleResultRewardItemExDataEntity);
            }

            // 「バトルシーンのユーザーランクログ」を instantiate →battleUserRankLogRecord → BattleUserRankLogの保存先初期化
            battleUserRankLog = new BattleUserRankLogEntity(battleUserRankLogRecord);
        }

        // PVEの際、exDataの返却時必要
        public void InitializeData(List<BattleResultRewardItemExDataRecord> battleResultRewardItemExDataRecord, BattleUserRankLogRecord battleUserRankLogRecord)
        {
            // 「バトルシーンの報酬データ(ゲーム内通貨)」を instantiate →battleResultRewardItemExDataRecord → BattleResultRewardItemExDataRecordListの保存先初期化
            battleResultRewardItemExDataList = new List<BattleResultRewardItemExDataEntity>();

            // Same conversion as in the full overload. BattleResultRewardDataList is not touched
            // here, so after only this call it is null, or it still holds the items from an
            // earlier full call.
            for (int i = 0; i < battleResultRewardItemExDataRecord.Count; i++)
            {
                BattleResultRewardItemExDataEntity battleResultRewardItemExDataEntity = new BattleResultRewardItemExDataEntity(battleResultRewardItemExDataRecord[i]);
                battleResultRewardItemExDataList.Add(battleResultRewardItemExDataEntity);
            }

            // 「バトルシーンのユーザーランクログ」を instantiate →battleUserRankLogRecord → BattleUserRankLogの保存先初期化
            battleUserRankLog = new BattleUserRankLogEntity(battleUserRankLogRecord);
        }

        /// <summary>
        /// The getters return the stored List objects themselves. The elements are structs, so to
        /// change one field you read the element, edit the copy and write it back by index.
        /// </summary>
        public List<BattleResultRewardDataEntity> BattleResultRewardDataList
        {
            get { return this.battleResultRewardDataList; }
        }

        public List<BattleResultRewardItemExDataEntity> BattleResultRewardItemExDataList
        {
            get { return this.battleResultRewardItemExDataList; }
        }

        /// <summary>
        /// The rank log is a struct, so it is returned as a copy; before any InitializeData call
        /// all its fields are zero.
        /// </summary>
        public BattleUserRankLogEntity BattleUserRankLog
        {
            get { return this.battleUserRankLog; }
        }

        // それぞれのレコード１つずつに格納する
        [System.Serializable]
        public struct BattleResultRewardDataEntity
        {
            // バトルユーザーを特定するID
            public int userId;

            // 報酬の種類を特定する情報 1:通常 2：限定  3：特殊
            public int rewardType;

            // 報酬ID
            public int itemId;

            public BattleResultRewardDataEntity(BattleResultRewardItemDataRecord record)
            {
                // If reading the record raises a NullReferenceException, a warning is logged and
                // BattleEntryLogic.TransitToHomePage is called. The exception does not leave the
                // constructor, so the caller still receives an entity.
                try
                {
                    this.userId = record.userId;
                    this.rewardType = record.rewardType;
                    this.itemId = record.itemId;
                }
                catch (System.NullReferenceException)
                {
                    ValbeTec.StaticUnityLoggerT<Debug>.LogWarning("BattleResultRewardData 取得失敗");
                    BattleEntryLogic.TransitToHomePage();
                }

 
            }
        }
        
        // それぞれの変わったプロパティが持つ値
        [System.Serializable]
        public struct BattleResultRewardItemExDataEntity
        {
            public int userId;
            public int rewardType;
            public int count;

            /// <summary>
            /// count is copied without a range check, so zero or negative values pass through;
            /// failures follow the same log-and-go-home path as the item reward entity.
            /// </summary>
            public BattleResultRewardItemExDataEntity(BattleResultRewardItemExDataRecord record)
            {
                try
                {
                    this.userId = record.userId;
                    this.rewardType = record.rewardType;
                    this.count = record.count;
                }
                catch (System.NullReferenceException)
                {
                    ValbeTec.StaticUnityLoggerT<Debug>.LogWarning("BattleResultRewardItemExData 取得失敗");
                    BattleEntryLogic.TransitToHomePage();
                }
                
            }
        }


        public struct BattleUserRankLogEntity
        {
            public int userId;
            public int beforeUserRank;
            public int beforeUserExp;
            public int afterUserRank;
            public int afterUserExp;

            /// <summary>
            /// Both the before and after values are kept so a caller can compare them; for example,
            /// beforeUserRank 4 and afterUserRank 5 differ by one rank.
            /// </summary>
            public BattleUserRankLogEntity(BattleUserRankLogRecord record)
            {
                try
                {
                    this.userId = record.userId;
                    this.beforeUserRank = record.beforeUserRank;
                    this.beforeUserExp = record.beforeUserExp;
                    this.afterUserRank = record.afterUserRank;
                    this.afterUserExp = record.afterUserExp;
                }
                catch (System.NullReferenceException)
                {
                    ValbeTec.StaticUnityLoggerT<Debug>.LogWarning("BattleUserRankLog 取得失敗");
                    BattleEntryLogic.TransitToHomePage();
                }
                
            }
        }
    }
}
