/*
 * Groups friend operations that sit between the local friend and user stores and FriendService.
 * Some calls only hand a relationship request to the service, one compares the local
 * accepted-friend count with the user's limit, and one fills a user-detail popup in a fixed
 * reset-then-set order. Re-downloading first wipes the local friend data and only then asks the
 * server again. Both data-access objects are created once per instance and shared by every method.
 */
using UnityEngine;


namespace Ralvizo
{
    public class FriendLogic
    {
        private FriendDataAccess friendDataAccess = new FriendDataAccess();
        private UserDataAccess userDataAccess = new UserDataAccess();

        /// <summary>
        /// フレンド破棄処理
        /// </summary>
        public void FriendClear()
        {
            //処理成功
            System.Action<ClearViewFlagRes> OnSuccessAction = (res) =>
            {
            };
            // The success callback is empty, so nothing local is updated here once the clear
            // completes.
            FriendService.RelationshipClear(OnSuccessAction);
        }

        /// <summary>
        /// フレンドチート処理
        /// </summary>
        public void FriendMax()
        {
            //処理成功
            System.Action<ClearViewFlagRes> OnSuccessAction = (res) =>
            {
            };
            FriendService.RelationshipMax(OnSuccessAction);
        }

        /// <summary>
        /// フレンド登録可能チェック
        /// </summary>
        /// <returns>trueの場合はフレンド限界数に達している</returns>
        public bool FriendCountMaxCheck()
        {
            UserDataRecord userData = userDataAccess.GetUserData();
            int iAcceptCount = friendDataAccess.GetRelationshipDataCount("ACCEPT");
            // Reaching the limit exactly counts as full: with maxFriend 50 and 50 accepted
            // relationships, this returns true.
            if(iAcceptCount >= userData.maxFriend)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// GuildDataの有無で行う処理分け
        /// </summary>
        public void SetUserDetailUI(PopupInnerUserDetail UI, UserDataRecord userDataRecord, UserUnitDataRecord userUnitDataRecord, GuildDataRecord guildData, UnitIcon.UnitIconData data, Sprite spriteColosseumClass)
        {
            UI.SetUIReset();
            UI.SetUIUnit(data, userUnitDataRecord);
            UI.SetUIUser(userDataRecord, spriteColosseumClass);
            UI.SetGuildData(guildData);
        }

        /// <summary>
        /// GuildDataの無い場合はこっち
        /// </summary>
        public void SetUserDetailUI(PopupInnerUserDetail UI, UserDataRecord userDataRecord, UserUnitDataRecord userUnitDataRecord, UnitIcon.UnitIconData data, Sprite spriteColosseumClass)
        {
            // Matches the other overload step for step but never calls SetGuildData, so any guild
            // display is left as SetUIReset leaves it.
            UI.SetUIReset();
            UI.SetUIUnit(data, userUnitDataRecord);
            UI.SetUIUser(userDataRecord, spriteColosseumClass);
        }

        public void ReDownLoadFriendData()
        {
            // Local data is deleted before the fetch is started, not after it succeeds; both
            // callbacks only log, so a failed fetch is not followed by any restore here.
            friendDataAccess.DeleteAllFriendData();
            ValbeTec.StaticUnityLoggerT<Debug>.Log("DeleteAllFriendData");

            #region サーバーからフレンドデータ再取得
            System.Action<RelationshipDataSelectRes> onSuccess = (res) =>
            {
                ValbeTec.StaticUnityLoggerT<Debug>.Log("GetRelationshipData onSuccess");
            };
            System.Action<AppResErrorContainer> onError = (error) =>
            {
                ValbeTec.StaticUnityLoggerT<Debug>.Log("GetRelationshipData onError");

            };
            FriendService.GetRelationshipData(onSuccess, onError);
            ValbeTec.StaticUnityLoggerT<Debug>.Log("GetRelationshipData Start");
            #endregion
        }
    }
}
