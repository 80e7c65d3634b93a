/*
 * Holds the data the battle result screen reads, as a singleton MonoBehaviour, and answers
 * questions about it relative to the local player. InitializeBattleResultViewData pulls lists and
 * records out of the per-category result models and the static BattleResultDataEntity. It then
 * finds the local player's own entry by matching AppUtilty.UserId and caches it. The query methods
 * filter the stored lists against that cached entry's userId or teamId: self, allies, the enemy
 * team, win or draw, and detail rows. Until initialization runs, every stored field is null, so
 * the queries depend on it having been called first.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Ralvizo
{
    /// <summary>
    /// リザルトの画面で使用するデータをモデルとして保持するクラス
    /// </summary>
    public class BattleResultCommonModel : RalvizoSingletonMonoBehaviour<BattleResultCommonModel>
    {
        #region 変数

        /// <summary>
        /// Each field is set only in InitializeBattleResultViewData and is exposed read-only
        /// through the matching property below.
        /// </summary>
        private List<BattleResultUserDataModel.BattleResultUserDataEntity> battleResultUserDataList;
        private List<BattleResultTeamDataModel.BattleResultTeamDataEntity> battleResultTeamDataList;
        private List<BattleResultUserDetailDataModel.BattleResultUserDetailDataEntity> battleResultUserDetailDataList;
        private List<BattleResultRewardDataModel.BattleResultRewardDataEntity> battleResultRewardDataList;
        private List<BattleResultRewardDataModel.BattleResultRewardItemExDataEntity> battleResultRewardItemExDataList;
        /// <summary>
        /// A single record rather than a list; IsRankUp compares its before and after ranks.
        /// </summary>
        private BattleResultRewardDataModel.BattleUserRankLogEntity battleUserRankLog;
        private BattleResultBattleDataModel.BattleResultBattleDataEntity battleResultBattleData;
        private BattleResultColosseumUserDataModel.ColosseumUserDataEntity colosseumUserData;
        /// <summary>
        /// Taken from the static BattleResultDataEntity, not from one of the initializer's
        /// parameters.
        /// </summary>
        private UserDataRecord userDataRecord;
        private List<BattleResultUserRelationDataModel.BattleResultUserRelationDataEntity> battleResultUserRelationDataList;
        private BattleResultSoloModel.BattleResultSoloUserDataEntity battleResultSoloUserData;
        private BattleResultSoloModel.BattleResultSoloFirstClearRewardDataEntity battleResultSoloFirstClearRewardData;
        private List<BattleResultFriendInfoDataModel.BattleResultFriendInfoEntity> battleResultFriendInfoList;

        /// <summary>
        /// The local player's own entry in battleResultUserDataList. Every ally, enemy, self and
        /// win check compares against its teamId or userId.
        /// </summary>
        private BattleResultUserDataModel.BattleResultUserDataEntity myBattleResultUserDataEntity;

        #endregion

        #region プロパティ

        /// <summary>
        /// Each getter returns the stored list object itself, so a caller that edits it changes
        /// what every later query on this model sees.
        /// </summary>
        public List<BattleResultUserDataModel.BattleResultUserDataEntity> BattleResultUserDataList { get { return battleResultUserDataList; } }
        public List<BattleResultTeamDataModel.BattleResultTeamDataEntity> BattleResultTeamDataList { get { return battleResultTeamDataList; } }
        public List<BattleResultUserDetailDataModel.BattleResultUserDetailDataEntity> BattleResultUserDetailDataList { get { return battleResultUserDetailDataList; } }
        public List<BattleResultRewardDataModel.BattleResultRewardDataEntity> BattleResultRewardDataList { get { return battleResultRewardDataList; } }
        public List<BattleResultRewardDataModel.BattleResultRewardItemExDataEntity> BattleResultRewardItemExDataList { get { return battleResultRewardItemExDataList; } }
        public BattleResultRewardDataModel.BattleUserRankLogEntity BattleUserRankLog { get { return battleUserRankLog; } }
        public BattleResultBattleDataModel.BattleResultBattleDataEntity BattleResultBattleData { get { return battleResultBattleData; } }
        public BattleResultColosseumUserDataModel.ColosseumUserDataEntity ColosseumUserData { get { return colosseumUserData; } }
        public UserDataRecord UserDataRecord { get { return userDataRecord; } }
        public List<BattleResultUserRelationDataModel.BattleResultUserRelationDataEntity> BattleResultUserRelationDataList { get { return battleResultUserRelationDataList; } }
        public BattleResultSoloModel.BattleResultSoloUserDataEntity BattleResultSoloUserData { get { return battleResultSoloUserData; } }
        public BattleResultSoloModel.BattleResultSoloFirstClearRewardDataEntity BattleResultSoloFirstClearRewardData { get { return battleResultSoloFirstClearRewardData; } }
        public List<BattleResultFriendInfoDataModel.BattleResultFriendInfoEntity> BattleResultFriendInfoList { get { return battleResultFriendInfoList; } }

        /// <summary>
        /// Wraps the same field. Some methods read the field and others read this property, but
        /// both yield the same value.
        /// </summary>
        private BattleResultUserDataModel.BattleResultUserDataEntity MyBattleResultUserDataEntity { get { return myBattleResultUserDataEntity; } }
    
        #endregion

        #region 初期化

        /// <summary>
        /// リザルトの画面に表示するデータの初期化を行う
        /// </summary>
        /// <param name="battleResultTeamDataModel">チームデータリスト</param>
        /// <param name="battleResultUserDataModel">ユーザーデータリスト</param>
        /// <param name="battleResultUserDetailDataModel">ユーザー詳細データリスト</param>
        /// <param name="battleResultRewardDataModel">報酬データリスト</param>
        /// <param name="battleResultBattleDataModel">バトルデータ</param>
        /// <param name="battleResultColosseumUserDataModel">コロシアムデータ</param>
        /// <param name="battleResultUserRelationDataModel">絆データ</param>
        public void InitializeBattleResultViewData(BattleResultTeamDataModel battleResultTeamDataModel, BattleResultUserDataModel battleResultUserDataModel, BattleResultUserDetailDataModel battleResultUserDetailDataModel, BattleResultRewardDataModel battleResultRewardDataModel, BattleResultBattleDataModel battleResultBattleDataModel, BattleResultColosseumUserDataModel battleResultColosseumUserDataModel,
            BattleResultUserRelationDataModel battleResultUserRelationDataModel, BattleResultSoloModel battleResultSoloModel, BattleResultFriendInfoDataModel battleResultFriendInfoDataModel)
        {
            // The user list is assigned before GetMyBattleResultUserData runs at the end of this
            // method, because that call searches this list.
            battleResultUserDataList = battleResultUserDataModel.BattleResultUserDataList;
            battleResultTeamDataList = battleResultTeamDataModel.BattleResultTeamDataList;
            battleResultUserDetailDataList = battleResultUserDetailDataModel.BattleResultUserDetailDataList;
            battleResultRewardDataList = battleResultRewardDataModel.BattleResultRewardDataList;
            battleResultRewardItemExDataList = battleResultRewardDataModel.BattleResultRewardItemExDataList;
            battleUserRankLog = battleResultRewardDataModel.BattleUserRankLog;
            battleResultBattleData = battleResultBattleDataModel.BattleResultBattleData;
            colosseumUserData = battleResultColosseumUserDataModel.ColosseumUserData;
            // This value is read from static state, so BattleResultDataEntity.SetUserDataRecord
            // has to have run earlier for a record to be present here.
            userDataRecord = BattleResultDataEntity.UserDataRecord;
            battleResultUserRelationDataList = battleResultUserRelationDataModel.BattleResultUserRelationDataList;
            battleResultSoloUserData = battleResultSoloModel.BattleResultSoloUserData;
            battleResultSoloFirstClearRewardData = battleResultSoloModel.BattleResultSoloFirstClearRewardData;
            battleResultFriendInfoList = battleResultFriendInfoDataModel.BattleResultFriendInfoList;
            // Must stay last, after battleResultUserDataList is set. If no entry's userId equals
            // AppUtilty.UserId, FirstOrDefault gives the default value.
            myBattleResultUserDataEntity = GetMyBattleResultUserData();
        }

        #endregion

        #region 共通処理

        /// <summary>
        /// ユーザーIDを元にユーザーデータを取得する
        /// </summary>
        /// <param name="userId">ユーザーID</param>
        public BattleResultUserDataModel.BattleResultUserDataEntity GetBattleResultUserDataByUserId(int userId)
        {
            // Linear search that returns the first entry with this userId. If there are
            // duplicates, the earlier one in list order wins; if there is no match, the default is
            // returned.
            return BattleResultUserDataList.Where(user => user.userId == userId).FirstOrDefault();
        }

        /// <summary>
        /// 味方かどうか
        /// </summary>
        /// <param name="userData">ユーザーデータ</param>
        public bool IsAlly(BattleResultUserDataModel.BattleResultUserDataEntity userData)
        {
            // Ally means sharing the local player's teamId, so the local player also counts as an
            // ally.
            return userData.teamId == MyBattleResultUserDataEntity.teamId;
        }

        /// <summary>
        /// 自分かどうか
        /// </summary>
        /// <param name="userData">ユーザーデータ</param>
        public bool IsMine(BattleResultUserDataModel.BattleResultUserDataEntity userData)
        {
            // Matches on userId alone, not on object identity, so a separate entity with the same
            // userId also counts as mine.
            return userData.userId == myBattleResultUserDataEntity.userId;
        }

        /// <summary>
        /// 自分のユーザーデータを取得する
        /// </summary>
        /// <returns>自分のユーザーデータ</returns>
        public BattleResultUserDataModel.BattleResultUserDataEntity GetMyBattleResultUserData()
        {
            // Looks up the local player by the id from AppUtilty. InitializeBattleResultViewData
            // calls this once and caches the result.
            return BattleResultUserDataList.Where(user => user.userId == AppUtilty.UserId).FirstOrDefault();
        }

        /// <summary>
        /// 自分のチームが勝利したかどうか
        /// true：勝利、false：敗北
        /// </summary>
        /// <returns>true：勝利、false：敗北</returns>
        public bool IsMyTeamWin()
        {
            // Delegates to isWin using the cached entry's teamId.
            return isWin(MyBattleResultUserDataEntity.teamId);
        }


        /// <summary>
        /// 引数でもらったteamIdの勝敗を返します
        /// </summary>
        /// <param name="teamId">チームID</param>
        /// <returns>true：勝利、false：敗北</returns>
        private bool isWin(int teamId)
        {
            // Finds the first team row with this teamId and treats a result of 1 as a win. A team
            // row with result 1 gives true; any other value gives false.
            return BattleResultTeamDataList.Where(team => team.teamId == teamId).FirstOrDefault().result == 1;
        }

        /// <summary>
        /// 自分のチームが引き分けかどうか
        /// true：引き分け、false：引き分け以外
        /// </summary>
        /// <returns>true：引き分け、false：引き分け以外</returns>
        public bool IsMyTeamDraw()
        {
            return isDraw(MyBattleResultUserDataEntity.teamId);
        }

        /// <summary>
        /// 引数でもらったteamIdの引き分けかどうかを返します
        /// </summary>
        /// <param name="teamId">チームID</param>
        /// <returns>true：引き分け、false：引き分け以外</returns>
        private bool isDraw(int teamId)
        {
            // A result of exactly 0 counts as a draw. A team whose result is neither 0 nor 1 makes
            // both IsMyTeamWin and IsMyTeamDraw false.
            return BattleResultTeamDataList.Where(team => team.teamId == teamId).FirstOrDefault().result == 0;
        }

        /// <summary>
        /// 自分のチームのデータを取得する
        /// </summary>
        /// <returns>自分のチームのデータ</returns>
        public BattleResultTeamDataModel.BattleResultTeamDataEntity GetMyTeamData()
        {
            // Returns the first team row whose teamId equals the local player's.
            return BattleResultTeamDataList.Where(team => team.teamId == MyBattleResultUserDataEntity.teamId).FirstOrDefault();
        }

        /// <summary>
        /// 相手チームのデータを取得する
        /// </summary>
        /// <returns>相手チームのデータ</returns>
        public BattleResultTeamDataModel.BattleResultTeamDataEntity GetEnemyTeamData()
        {
            // Picks the first team row whose teamId differs from the local player's. If there are
            // more than two teams, only the earliest such row in list order is returned.
            return BattleResultTeamDataList.Where(team => team.teamId != MyBattleResultUserDataEntity.teamId).FirstOrDefault();
        }

        /// <summary>
        /// userDetailのデータを取得する
        /// </summary>
        /// <returns>自分のuserDetailのデータ</returns>
        public List< BattleResultUserDetailDataModel.BattleResultUserDetailDataEntity> GetMyUserDetailData()
        {
            // Keeps the detail rows where the local player is userId and sorts them ascending by
            // enemyUserId. For example, rows against enemies 7 and 3 come back as 3, then 7.
            return BattleResultUserDetailDataList.Where(userData => userData.userId == myBattleResultUserDataEntity.userId).ToList().OrderBy(userData => userData.enemyUserId).ToList();
        }

        /// <summary>
        /// 自分を相手としたuserDetailのデータを取得する
        /// </summary>
        /// <returns>自分を相手としたuserDetailのデータ</returns>
        public List<BattleResultUserDetailDataModel.BattleResultUserDetailDataEntity> GetMyEnemyDetailData()
        {
            // The mirror of GetMyUserDetailData. It keeps rows where the local player is the
            // enemyUserId and sorts them by the other user's userId.
            return BattleResultUserDetailDataList.Where(userData => userData.enemyUserId == myBattleResultUserDataEntity.userId).ToList().OrderBy(userData => userData.userId).ToList();
        }

        /// <summary>
        /// ItemMstの全てを取得する
        /// </summary>
        /// <returns>item_mstのリスト</returns>
        public List<ItemMstRecord> GetItemMstAll()
        {
            // A new ItemMstCashModel is built on each call, and getMstData is invoked before
            // ItemMstAll is read. Callers can fetch the list once and pass it to GetItemMst
            // repeatedly.
            var itemMst = new ItemMstCashModel();
            itemMst.getMstData();
            return itemMst.ItemMstAll;
        }

        /// <summary>
        /// ItemMstのデータをIDから取得してくる
        /// </summary>
        /// <param name="itemMst">item_mst全体リスト</param>
        /// <param name="itemId">itemId</param>
        /// <returns>ItemIdがitemIdのitem_mstデータ</returns>
        public ItemMstRecord GetItemMst(List<ItemMstRecord> itemMst, int itemId)
        {
            // Linear search of the list the caller passes in, usually the one from GetItemMstAll.
            // It returns the default when no itemMstId matches.
            return itemMst.Where(item => item.itemMstId == itemId).FirstOrDefault();
        }

        /// <summary>
        /// 報酬の種類を判定する (アイテムIDのある報酬はアイテム)
        /// </summary>
        public static BattleResultRewardType CheckRewardType(int itemId)
        {
            // Static, so it needs no initialized data. An itemId of 5 gives Item, while 0 or any
            // negative id gives None.
            return itemId > 0 ? BattleResultRewardType.Item : BattleResultRewardType.None;
        }

        /// <summary>
        /// typeをもとにrewardListを取得する
        /// </summary>
        /// <param name="type">リワードタイプ</param>
        /// <returns>リワードのリスト</returns>
        public List<BattleResultRewardDataModel.BattleResultRewardDataEntity> GetRewardListByType(BatleResultRewardType type)
        {
            // Compares each row's integer rewardType with the enum's numeric value. It returns
            // every match, or an empty list when none match.
            return BattleResultRewardDataList.Where(userData => userData.rewardType == (int)type).ToList();
        }

        /// <summary>
        /// typeを元にrewardを取得する
        /// </summary>
        /// <param name="type">リワードタイプ</param>
        /// <returns>リワード</returns>
        public BattleResultRewardDataModel.BattleResultRewardItemExDataEntity GetRewardListByTypeOne(BatleResultRewardType type)
        {
            // Searches the ItemEx list, not the reward list used by GetRewardListByType, and
            // returns only the first row of the given type.
            return BattleResultRewardItemExDataList.Where(userData => userData.rewardType == (int)type).FirstOrDefault();
        }

        /// <summary>
        /// 自分のチームのUser一覧を取得する
        /// </summary>
        /// <returns>自分のチームのUser</returns>
        public List<BattleResultUserDataModel.BattleResultUserDataEntity> GetMyTeamUserDataList()
        {
            // Includes the local player, since the filter is on teamId alone.
            return BattleResultUserDataList.Where(user => user.teamId == MyBattleResultUserDataEntity.teamId).ToList();
        }

        /// <summary>
        /// 自分のチームのUser一覧を取得する(自分以外の)
        /// </summary>
        /// <returns>自分のチームのUser(自分以外の)）</returns>
        public List<BattleResultUserDataModel.BattleResultUserDataEntity> GetMyTeamUserDataListExceptMe()
        {
            // Starts from GetMyTeamUserDataList and drops the entry whose userId is the local
            // player's.
            return GetMyTeamUserDataList().Where(user => user.userId != myBattleResultUserDataEntity.userId).ToList();
        }

        /// <summary>
        /// 自分以外のUserを取得する
        /// </summary>
        /// <returns>自分以外のUser</returns>
        public List<BattleResultUserDataModel.BattleResultUserDataEntity> GetUserDataListExceptMe()
        {
            // Covers both teams; only the local player's userId is removed.
            return BattleResultUserDataList.Where(user => user.userId != myBattleResultUserDataEntity.userId).ToList();
        }


        /// <summary>
        /// ランクが上がったかどうかを取得する
        /// </summary>
        /// <returns>True：あがった　False：変わらない/さがった</returns>
        public bool IsRankUp()
        {
            // A strict comparison. Going from rank 3 to 4 gives true, while staying at 4 or moving
            // from 4 to 3 gives false.
            return battleUserRankLog.beforeUserRank < battleUserRankLog.afterUserRank;
        }

        /// <summary>
        /// 失格かどうか
        /// </summary>
        /// <returns>失格かどうか</returns>
        public bool IsDisqualified(BattleResultUserDataModel.BattleResultUserDataEntity userData)
        {
            // Reads the match type and the self check through the singleton Instance rather than
            // this object.
            if (RalvizoSingletonMonoBehaviour<BattleResultCommonModel>.Instance.BattleResultBattleData.matchType == (int)BattleMatchType.Solo)
            {
                if (RalvizoSingletonMonoBehaviour<BattleResultCommonModel>.Instance.IsMine(userData))
                {
                    // In a Solo match, only the local player's own flag counts; any non-zero value
                    // means disqualified.
                    return userData.disqualifiedFlg != 0;
                }
            }
            else
            {
                // In every non-Solo match type, any user with a non-zero disqualifiedFlg is
                // reported as disqualified.
                return userData.disqualifiedFlg != 0;
            }
            // Reached only in Solo matches for users other than the local player. Their flag is
            // ignored, so for example another user with disqualifiedFlg 1 still gives false.
            return false;
        }

        /// <summary>
        /// アイコン、名前描画用に、マルチバトル画面情報取得でDBから取ってくる情報を使用するために、リストPrefabに親の情報（＝フレンド画面特殊取得情報）を渡す
        /// </summary>
        /// <param name="userId">主使役ユーザID</param>
        /// <returns>BattleResultFriendInfoDataModel.BattleResultFriendInfoEntity</returns>
        public BattleResultFriendInfoDataModel.BattleResultFriendInfoEntity GetBattleResultFriendInfoEntity(int userId)
        {
            // Matches on the nested userData.userId of each friend info entry and returns the
            // first hit or the default.
            return battleResultFriendInfoList.Where(friendInfo => friendInfo.userData.userId == userId).FirstOrDefault();
        }

        /// <summary>
        /// 現在のプレイヤーのクラス情報ではなく、バトル時点でのクラス情報を取得する
        /// ※ クラスIDが違う＝クラスの昇降格が発生している
        /// </summary>
        /// <returns>ColosseumClassMstRecord</returns>
        public ColosseumClassMstRecord GetBeforeColosseumClassMstRecord()
        {
            var colosseumDataAccess = new ColosseumDataAccess();

            // colosseumUserData.colosseumClassMstId holds the class after the battle, so the
            // pre-battle class is derived by undoing the move. isClassUp is checked first, so it
            // takes precedence if both flags are set.
            if (colosseumUserData.isClassUp)
            {
                // After a class up, the earlier class is one id lower; for example, a current id
                // of 5 looks up 4.
                return colosseumDataAccess.GetColosseumClassMst(colosseumUserData.colosseumClassMstId - 1);
            }
            else if (colosseumUserData.isClassDown)
            {
                // After a class down, the earlier class is one id higher; for example, a current
                // id of 5 looks up 6.
                return colosseumDataAccess.GetColosseumClassMst(colosseumUserData.colosseumClassMstId + 1);
            }
            else
            {
                return colosseumDataAccess.GetColosseumClassMst(colosseumUserData.colosseumClassMstId);
            }
        }

        /// <summary>
        /// ユーザが通信切断したかどうか
        /// </summary>
        /// <param name="userId">ユーザID</param>
        /// <returns>通信切断したかどうか</returns>
        public bool IsDisconnectUser(int userId)
        {
            // Looks up the user's entry by userId and reads its connectStatus. That value is then
            // compared with the Disconnect enum value.
            int connectStatus = BattleResultUserDataList.Where(user => user.userId == userId).FirstOrDefault().connectStatus;
            return connectStatus == (int)BattleConnectStatusType.Disconnect;
        }

        /// <summary>
        /// 自分のチームかどうか
        /// </summary>
        /// <param name="userId">対象ユーザID</param>
        /// <returns>自分のチームかどうか</returns>
        public bool IsMyTeam(int userId)
        {
            // Unlike IsAlly, this takes a userId, first resolves it to its user entry, and then
            // compares that entry's teamId with the local player's.
            int teamId = BattleResultUserDataList.Where(user => user.userId == userId).FirstOrDefault().teamId;
            return teamId == MyBattleResultUserDataEntity.teamId;
        }

        /// <summary>
        /// 味方が左側かどうか
        /// </summary>
        /// <returns>味方が左側かどうか</returns>
        public bool IsMyTeamLeft()
        {
            // Only teamId 1 places allies on the left; any other teamId, such as 2, returns false.
            return MyBattleResultUserDataEntity.teamId == 1;
        }

        #endregion
    }
}
