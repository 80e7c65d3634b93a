/*
 * Converts per-opponent detail records of a battle into a list of serializable entities; each
 * record holds a user, an opponent user and how many times that opponent was defeated.
 * InitializeData rebuilds the list from the records and BattleResultUserDetailDataList returns it.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Ralvizo
{
    public class BattleResultUserDetailDataModel
    {
        [SerializeField] private List<BattleResultUserDetailDataEntity> battleResultUserDetailDataList;

        public void InitializeData(List<BattleResultUserDetailDataRecord> records)
        {
            // Each call replaces the list. records must be non-null, entities keep the input
            // order, and duplicate user and opponent pairs stay as separate entries.
            this.battleResultUserDetailDataList = new List<BattleResultUserDetailDataEntity>();
            for (var i = 0; i < records.Count; i++)
            {
                BattleResultUserDetailDataEntity battleResultUserDetailDataEntity = new BattleResultUserDetailDataEntity(records[i]);
                battleResultUserDetailDataList.Add(battleResultUserDetailDataEntity);
            }
        }

        public List<BattleResultUserDetailDataEntity> BattleResultUserDetailDataList
        {
            get { return this.battleResultUserDetailDataList; }
        }

        // それぞれのレコード１つずつに格納する
        [System.Serializable]
        public struct BattleResultUserDetailDataEntity
        {
            // バトルユーザーを特定するID
            public int userId;

            // （自らが行動した場合、相手のバトルユーザーを特定するID）
            public int enemyUserId;

            // 相手を倒した累計回数
            public int killCount;

            public BattleResultUserDetailDataEntity(BattleResultUserDetailDataRecord record)
            {
                // A NullReferenceException while copying is logged as a warning and leads to
                // BattleEntryLogic.TransitToHomePage instead of propagating.
                try
                {
                    this.userId = record.userId;
                    this.enemyUserId = record.enemyUserId;
                    this.killCount = record.killCount;
                }
                catch (System.NullReferenceException)
                {
                    ValbeTec.StaticUnityLoggerT<Debug>.LogWarning("BattleResultUserDetailData 取得失敗");
                    BattleEntryLogic.TransitToHomePage();
                }
            }
        }
    }
}
