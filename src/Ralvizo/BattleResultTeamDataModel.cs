/*
 * Converts team result records from a battle into a list of serializable team entities, each
 * holding the team's id, points, remaining stock and result code. InitializeData builds the list
 * and BattleResultTeamDataList returns it.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Ralvizo
{
    public class BattleResultTeamDataModel
    {
        private List<BattleResultTeamDataEntity> battleResultTeamDataList;

        public void InitializeData(List<BattleResultTeamDataRecord> records)
        {
            // A new list replaces the old one on every call and keeps the input order. records
            // must be non-null; an empty input gives an empty list.
            this.battleResultTeamDataList = new List<BattleResultTeamDataEntity>();
            for (var i = 0; i < records.Count; i++)
            {
                BattleResultTeamDataEntity battleResultTeamDataEntity = new BattleResultTeamDataEntity(records[i]);
                battleResultTeamDataList.Add(battleResultTeamDataEntity);
            }
        }

        public List<BattleResultTeamDataEntity> BattleResultTeamDataList
        {
            get { return this.battleResultTeamDataList; }
        }

        // それぞれのレコード１つずつに格納する
        [System.Serializable]
        public struct BattleResultTeamDataEntity
        {
            // バトルチームを特定するID
            public int teamId;

            // チームで獲得した得点
            public int point;

            // 残機
            public int remainStock;

            // チームの実行結果
            public int result;

            public BattleResultTeamDataEntity(BattleResultTeamDataRecord record)
            {
                // A NullReferenceException while copying is logged and the player is sent home,
                // without rethrowing.
                try
                {
                    this.teamId = record.teamId;
                    this.point = record.point;
                    this.remainStock = record.remainStock;
                    this.result = record.result;
                }
                catch (System.NullReferenceException)
                {
                    ValbeTec.StaticUnityLoggerT<Debug>.LogWarning("BattleResultTeamData 取得失敗");
                    BattleEntryLogic.TransitToHomePage();
                }
                
            } 
        }
    }
}
