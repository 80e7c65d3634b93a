/*
 * Converts first-relation reward records, each an opponent user id and a reward number, into a
 * list of entities that BattleResultUserRelationDataList exposes. Unlike the other result models
 * here, a null input is accepted and simply ignored.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Ralvizo
{
    public class BattleResultUserRelationDataModel
    {
        private List<BattleResultUserRelationDataEntity> battleResultUserRelationDataList;

        public void InitializeData(List<BattleFirstRelationRewardDataRecord> list)
        {
            // A null list returns before the field is touched, so the previous list, or null on a
            // fresh model, stays in place.
            if (list == null) return;

            this.battleResultUserRelationDataList = new List<BattleResultUserRelationDataEntity>();

            for (int i = 0; i < list.Count; i++)
            {
                // BattleFirstRelationRewardDataRecord → BattleResultUserRelationDataEntity 
                BattleResultUserRelationDataEntity tempRecord = new BattleResultUserRelationDataEntity(list[i]);
                this.battleResultUserRelationDataList.Add(tempRecord);
            }
        }

        public List<BattleResultUserRelationDataEntity> BattleResultUserRelationDataList
        {
            get { return this.battleResultUserRelationDataList; }
        }

        // それぞれのレコード１つずつに格納する
        public struct BattleResultUserRelationDataEntity
        {
            public int opponentUserId;
            public int rewardNum;

            public BattleResultUserRelationDataEntity(BattleFirstRelationRewardDataRecord record)
            {
                // On a caught NullReferenceException, this entity logs a warning and switches
                // straight to the MyPage scene through PageSwitcher with full-screen loading,
                // rather than calling BattleEntryLogic like the other entities.
                try
                {
                    this.opponentUserId = record.opponentUserId;
                    this.rewardNum = record.rewardNum;
                }
                catch (System.NullReferenceException)
                {
                    ValbeTec.StaticUnityLoggerT<Debug>.LogWarning("BattleResultUserRelationData 取得失敗");
                    Lorroren.Common.SingletonGameObjectComponent<PageSwitcher>.Instance.SwitchPage(CommonConst.GENERAL_PAGE_PATH + "MyPageScene", "MyPage", null, LoadingWindow.LoadEffectType.FullScreenLoading);
                }
            }
        }
    }
}
