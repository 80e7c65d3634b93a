/*
 * Holds the friend-related data shown on the battle result, grouping six records for one user into
 * one entity: user, owned unit, colosseum, guild, friend and friend meter point log. A caller
 * builds the entities, passes the list to InitializeData, and later reads it back through
 * BattleResultFriendInfoList.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Ralvizo
{
    public class BattleResultFriendInfoDataModel
    {
        [SerializeField] List<BattleResultFriendInfoEntity> battleResultFriendInfoList;

        public void InitializeData(List<BattleResultFriendInfoEntity> battleResultFriendInfo)
        {
            // The caller's list is kept as is, not copied, so later additions or removals on that
            // list also show through BattleResultFriendInfoList; before the first call the
            // property returns null.
            battleResultFriendInfoList = battleResultFriendInfo;
        }

        public List<BattleResultFriendInfoEntity> BattleResultFriendInfoList
        {
            get { return this.battleResultFriendInfoList; }
        }


        // それぞれのレコード１つずつに格納する
        public class BattleResultFriendInfoEntity
        {
            // ユーザーマスタ
            public UserDataRecord userData;

            // ユーザー所持ユニット情報
            public UserUnitDataRecord userUnitData;

            // コロシアム用ユーザー情報
            public ColosseumUserDataRecord colosseumUserData;

            //　ギルド情報
            public GuildDataRecord guildData;

            //　フレンド情報
            public FriendDataRecord friendData;

            //　フレンド獲得メータポイント情報
            public FriendMeterPointDataLogRecord friendMeterPointData;

            public BattleResultFriendInfoEntity(UserDataRecord userData,
                                                UserUnitDataRecord userUnitData,
                                                ColosseumUserDataRecord colosseumUserData,
                                                GuildDataRecord guildData,
                                                FriendDataRecord friendData,
                                                FriendMeterPointDataLogRecord friendMeterPointData)
            {
                // A NullReferenceException caught here is logged as a warning, and the player is
                // sent to the home page through BattleEntryLogic instead of the exception leaving
                // the constructor.
                try
                {
                    this.userData = userData;
                    this.userUnitData = userUnitData;
                    this.colosseumUserData = colosseumUserData;
                    this.guildData = guildData;
                    this.friendData = friendData;
                    this.friendMeterPointData = friendMeterPointData;
                }
                catch (System.NullReferenceException)
                {
                    ValbeTec.StaticUnityLoggerT<Debug>.LogWarning("BattleResultFriendInfo 取得失敗");
                    BattleEntryLogic.TransitToHomePage();
                }
            }
        }
    }
}
