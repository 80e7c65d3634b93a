/*
 * Prepares a player's colosseum ranking state for the battle result screen. InitializeData takes
 * the user record and the battle log, and looks up the class master for the user's current class
 * through ColosseumDataAccess. It passes all three into the struct constructor and keeps the
 * result in a field exposed by a read-only property. The constructor copies ids and points, takes
 * class names from the master record, and derives class-up and class-down flags from the log's
 * before and after class ids.
 */
#define ENABLE_VALBETEC
using UnityEngine;

namespace Ralvizo
{
    public class BattleResultColosseumUserDataModel
    {
        /// <summary>
        /// BatleResultColosseumUserDataの格納
        /// </summary>
        private ColosseumUserDataEntity colosseumUserData;

        /// <summary>
        /// コロシアムユーザーデータ
        /// </summary>
        public struct ColosseumUserDataEntity
        {
            /// <summary>
            /// ユーザーID
            /// </summary>
            public int userId ;
            
            /// <summary>
            /// Before_クラスID
            /// </summary>
            public int beforeColosseumClassMstId;
            
            /// <summary>
            /// クラスID
            /// </summary>
            public int colosseumClassMstId;

            /// <summary>
            /// クラスラージ名
            /// </summary>
            public string largeName;

            /// <summary>
            /// クラスミドル名
            /// </summary>
            public string middleName;
            
            /// <summary>
            /// ポイント
            /// </summary>
            public int point;
            
            /// <summary>
            /// 獲得ポイント（通常）
            /// </summary>
            public int normalGetPoint;

            /// <summary>
            /// 獲得ポイント（追加）
            /// </summary>
            public int additionalGetPoint;

            /// <summary>
            /// クラスアップしたか
            /// </summary>
            public bool isClassUp;
            
            /// <summary>
            /// クラスダウンしたか
            /// </summary>
            public bool isClassDown;

            /// <summary>
            /// 通常プレイ用
            /// </summary>
            public ColosseumUserDataEntity(ColosseumUserDataRecord record, ColosseumClassMstRecord colosseumClassMstRecord, ColosseumUserBattleLogRecord logData)
            {
                // The struct starts zeroed, so a null master record or log leaves the later fields
                // at 0, null or false. A null log, for instance, fails right after userId is
                // copied; userId is kept, then a warning is logged and the home page is opened.
                this = default(ColosseumUserDataEntity);
                try
                {
                    userId = record.userId;
                    beforeColosseumClassMstId = logData.beforeColosseumClassMstId;
                    colosseumClassMstId = record.colosseumClassMstId;
                    point = record.point;
                    largeName = colosseumClassMstRecord.largeClassName;
                    middleName = colosseumClassMstRecord.middleClassName;
                    normalGetPoint = logData.normalPoint;
                    additionalGetPoint = logData.additionalPoint;
                    // Class ids are compared as numbers: before 3 and after 5 gives isClassUp true
                    // and isClassDown false, and equal ids leave both flags false.
                    isClassUp = logData.beforeColosseumClassMstId < logData.afterColosseumClassMstId;
                    isClassDown = logData.beforeColosseumClassMstId > logData.afterColosseumClassMstId;
                }
                catch (System.NullReferenceException)
                {
                    ValbeTec.StaticUnityLoggerT<Debug>.LogWarning("ColosseumUserData 取得失敗");
                    BattleEntryLogic.TransitToHomePage();
                }

            }
            
        }

        /// <summary>
        /// 初期化
        /// </summary>
        public void InitializeData(ColosseumUserDataRecord colosseumUserData, ColosseumUserBattleLogRecord logData)
        {
            // A null user record returns without any change, so the property keeps whatever entity
            // was set before, or a zeroed one.
            if (colosseumUserData == null)
            {
                return;
            }
            
            var dataAccess = new ColosseumDataAccess();
            //クラスID名称設定
            ColosseumClassMstRecord colosseumClassMstRecord = dataAccess.GetColosseumClassMst(colosseumUserData.colosseumClassMstId);
            
            this.colosseumUserData = new ColosseumUserDataEntity(colosseumUserData, colosseumClassMstRecord, logData);

        }

        /// <summary>
        /// コロシアムユーザーデータエンティティ
        /// </summary>
        public ColosseumUserDataEntity ColosseumUserData
        {
            get { return colosseumUserData; }
        }



    }
}
