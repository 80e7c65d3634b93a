/*
 * Ranks the players of a finished battle by one chosen measure. getRankingList sorts the user list
 * held by the BattleResultCommonModel singleton by points, kills, damage or deaths. getRanking
 * then walks the sorted list once and writes a rank into each entry, comparing each entry only
 * with the one before it through isDraw. Equal values share a rank and the next different value
 * skips the shared places, so ranks run like 1, 1, 3.
 */
using System.Collections.Generic;
using System.Linq;


namespace Ralvizo
{
    public class BattleResultRankingLogic
    {
        /// <summary>
        /// Every branch breaks ties by putting the entry whose userId equals AppUtilty.UserId
        /// first. False sorts before true in ascending order, so true comes first in descending
        /// order, and the local player is listed first among players with the same value.
        /// </summary>
        public List<BattleResultUserDataModel.BattleResultUserDataEntity> getRankingList(BatleResultUserSubject subjectType)
        {
            List<BattleResultUserDataModel.BattleResultUserDataEntity> orderByList;
            switch (subjectType)
            {
                // ポイント数順
                case BatleResultUserSubject.Point:
                    orderByList = RalvizoSingletonMonoBehaviour<BattleResultCommonModel>.Instance.BattleResultUserDataList
                        .OrderByDescending(userData => userData.point)
                        .ThenByDescending(userData => userData.userId.Equals(AppUtilty.UserId))
                        .ToList();
                    break;
                // 討伐数降順
                case BatleResultUserSubject.Kill:
                    orderByList = RalvizoSingletonMonoBehaviour<BattleResultCommonModel>.Instance.BattleResultUserDataList
                        .OrderByDescending(userData => userData.killCount)
                        .ThenByDescending(userData => userData.userId.Equals(AppUtilty.UserId))
                        .ToList();
                    break;
                // 死亡回数昇順
                case BatleResultUserSubject.Death:
                    orderByList = RalvizoSingletonMonoBehaviour<BattleResultCommonModel>.Instance.BattleResultUserDataList
                        .OrderBy(userData => userData.beKilledCount + userData.suicideCount)
                        .ThenByDescending(userData => userData.userId.Equals(AppUtilty.UserId))
                        .ToList();
                    break;
                // ダメージ降順
                case BatleResultUserSubject.Damage:
                    orderByList = RalvizoSingletonMonoBehaviour<BattleResultCommonModel>.Instance.BattleResultUserDataList
                        .OrderByDescending(userData => userData.damagePoint)
                        .ThenByDescending(userData => userData.userId.Equals(AppUtilty.UserId))
                        .ToList();
                    break;
                // Any other subject sorts by points, matching the fallback in isDraw.
                default:
                    orderByList = RalvizoSingletonMonoBehaviour<BattleResultCommonModel>.Instance.BattleResultUserDataList
                        .OrderByDescending(userData => userData.point)
                        .ThenByDescending(userData => userData.userId.Equals(AppUtilty.UserId))
                        .ToList();
                    break;
            }
            
            return getRanking(subjectType, orderByList);
        }

        private List<BattleResultUserDataModel.BattleResultUserDataEntity> getRanking(
            BatleResultUserSubject subjectType, 
            List<BattleResultUserDataModel.BattleResultUserDataEntity> orderByList)
        {
            // An empty list is returned as is, because the loop below reads orderByList[0] as its
            // first predecessor.
            if (orderByList.Count == 0)
            {
                return orderByList;
            }
            
            List<BattleResultUserDataModel.BattleResultUserDataEntity> insertedByRankingListdata
                = new List<BattleResultUserDataModel.BattleResultUserDataEntity>();
            BattleResultUserDataModel.BattleResultUserDataEntity beforeUserData = orderByList[0];
            // drawRank counts how many entries after the first of a tie share its value. It is
            // added back when the value changes, so the tied places are skipped.
            int drawRank = 0;
            int rank = 0;
            
            foreach (BattleResultUserDataModel.BattleResultUserDataEntity data in orderByList)
            {
                // rank is 0 only on the first pass, which gets rank 1. Later ranks come from
                // earlier ranks of at least 1, so rank never returns to 0.
                BattleResultUserDataModel.BattleResultUserDataEntity nowUserData = data;
                // 順位付けを行う
                if (rank == 0)
                {
                    // プレイヤーデータ1個目の場合
                    rank++;
                }
                // 値が同じであれば同順位
                else if (isDraw(subjectType, beforeUserData, nowUserData))
                {
                    // A tie copies the previous rank and grows drawRank: values 50, 50, 50 get
                    // ranks 1, 1, 1, with drawRank ending at 2.
                    drawRank++;
                    rank = beforeUserData.rank;
                }
                else
                {
                    // After a tie, the next rank is the previous rank plus the tied entries plus
                    // one, so 50, 50, 50 followed by 30 gives 1 + 2 + 1 = 4. With no tie, drawRank
                    // is 0 and ranks rise by one.
                    rank = (beforeUserData.rank + drawRank) + 1;
                    drawRank = 0;
                }
                
                nowUserData.rank = rank;
                insertedByRankingListdata.Add(nowUserData);
                beforeUserData = nowUserData;
            }
            return insertedByRankingListdata;
        }

        private bool isZero(BatleResultUserSubject subjectType, BattleResultUserDataModel.BattleResultUserDataEntity userData)
        {
            switch (subjectType)
            {
                case BatleResultUserSubject.Point:
                    return userData.point <= 0;
                case BatleResultUserSubject.Kill:
                    return userData.killCount <= 0;
                case BatleResultUserSubject.Death:
                    // 死亡回数は勝負しない
                    return false;
                case BatleResultUserSubject.Damage:
                    return userData.damagePoint <= 0;
                default:
                    return false;
            }
        }
        
        /// <summary>
        /// Picks the same measure the sort used for the subject, so a draw means two neighbours in
        /// the sorted list have equal values for that measure.
        /// </summary>
        private bool isDraw(BatleResultUserSubject subjectType,
            BattleResultUserDataModel.BattleResultUserDataEntity beforeUserData,
            BattleResultUserDataModel.BattleResultUserDataEntity nowUserData)
        {
            int beforePoint = 0;
            int nowPoint = 0;
            
            switch (subjectType)
            {
                case BatleResultUserSubject.Point:
                    beforePoint = beforeUserData.point;
                    nowPoint = nowUserData.point;
                    break;
                case BatleResultUserSubject.Kill:
                    beforePoint = beforeUserData.killCount;
                    nowPoint = nowUserData.killCount;
                    break;
                case BatleResultUserSubject.Death:
                    beforePoint = beforeUserData.beKilledCount + beforeUserData.suicideCount;
                    nowPoint = nowUserData.beKilledCount + nowUserData.suicideCount;
                    break;
                case BatleResultUserSubject.Damage:
                    beforePoint = beforeUserData.damagePoint;
                    nowPoint = nowUserData.damagePoint;
                    break;
                default:
                    beforePoint = beforeUserData.point;
                    nowPoint = nowUserData.point;
                    break;
            }

            return isDraw(beforePoint, nowPoint);
        }
        private bool isDraw(int point1, int point2)
        {
            return point1 == point2;
        }

    }

}
