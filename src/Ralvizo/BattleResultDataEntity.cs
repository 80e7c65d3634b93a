/*
 * Holds battle result data in static properties with private setters, so the Set and Reset methods
 * are the only way to change it. Most array setters build a fresh List and AddRange the input, so
 * later changes to the array do not reach the stored list. Single-record setters store the
 * reference they are given. The friend info list is the one collection that grows across calls,
 * with Reset starting it over. BattleResultCommonModel reads UserDataRecord from here during its
 * initialization.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Ralvizo
{
    /// <summary>
    /// バトルリザルトのDataModelクラス
    /// </summary>
    public static class BattleResultDataEntity
    {
        /// <summary>
        /// 取得時用
        /// </summary>

        /// ユーザーバトルログリストDataRecord
        public static List<BattleUserDataRecord> BattleUserDataRecordList { get; private set; }

        /// ユーザー使役ユニットDataRecordリスト
        public static List<BattleUserUnitDataRecord> BattleUserUnitDataRecordList { get; private set; }

        /// バトルリザルトチームデータDataRecord
        public static List<BattleResultTeamDataRecord> BattleResultTeamDataRecordList { get; private set; }

        /// バトルリザルトユーザーデータDataRecord
        public static List<BattleResultUserDataRecord> BattleResultUserDataRecordList { get; private set; }

        /// バトルリザルトユーザー詳細データDataRecord
        public static List<BattleResultUserDetailDataRecord> BattleResultUserDetailDataRecordList { get; private set; }

        /// バトルリザルト報酬アイテムデータDataRecord
        public static List<BattleResultRewardItemDataRecord> BattleResultRewardItemDataRecordList { get; private set; }

        /// バトルリザルト報酬アイテムExデータDataRecord
        public static List<BattleResultRewardItemExDataRecord> BattleResultRewardItemExDataRecordList { get; private set; }

        // ユーザーデータレコード
        public static UserDataRecord UserDataRecord { get; private set; }

        // バトルデータレコード
        public static BattleDataRecord BattleData { get; private set; }

        // コロシアムユーザーデータレコード
        public static ColosseumUserDataRecord ColosseumUserData { get; private set; }

        // コロシアムユーザーバトルログデータレコード
        public static ColosseumUserBattleLogRecord ColosseumUserBattleLogData { get; private set; }

        // バトルユーザーランクデータレコード
        public static BattleUserRankLogRecord BattleUserRankLogRecord { get; private set; }

        // バトルマスタデータレコードリスト
        public static List<BattleMstRecord> BattleMstList { get; private set; }

        // バトルマスタデータレコード
        public static BattleMstRecord BattleMst { get; private set; }

        // 周回バトルマスタデータレコード
        public static BattleSoloMstRecord BattleSoloMst { get; private set; }

        // バトルファーストリレーションレコードリスト
        public static List<BattleFirstRelationRewardDataRecord> BattleFirstRelationRewardDataList { get; private set; }

        // バトルリザルトフレンズユーザデータレコードリスト
        public static List<BattleResultFriendInfoDataModel.BattleResultFriendInfoEntity> BattleResultFriendInfoList { get; private set; }

        // バトルリザルトソロユーザデータレコード
        public static BattleResultSoloUserDataRecord BattleResultSoloUserData { get; private set; }

        // バトルリザルトソロ初回クリア報酬データレコード
        public static BattleResultSoloFirstClearRewardDataRecord BattleResultSoloFirstClearRewardData { get; private set; }

        // バトルリザルトソロ周回初回クリア報酬データレコード
        public static BattleResultSoloCategoryClearRewardDataRecord BattleResultSoloCategoryClearRewardData { get; private set; }

        // バトルリザルトソロ報酬アイテムデータレコード
        public static BattleResultRewardItemDataRecord BattleResultSoloRewardItemData { get; private set; }

        // バトルリザルトソロ報酬アイテムExデータレコード
        public static BattleResultRewardItemExDataRecord BattleResultSoloRewardItemExData { get; private set; }

        // ラストマルチプレイウィンドウのメモリデータ
        public static bool IsLastMultiBattleValid { get; private set; }

        /// <summary>
        /// A plain flag that keeps its value until it is set again, since it is static.
        /// </summary>
        public static void SetIsLastMultiBattleValid(bool isLastMultiBattleValid)
        {
            IsLastMultiBattleValid = isLastMultiBattleValid;
        }

        /// <summary>
        /// Stores the given record reference as is; passing null leaves BattleData null.
        /// </summary>
        public static void SetBattleData(BattleDataRecord battleData)
        {
            BattleData = battleData;
        }

        /// <summary>
        /// This array overload fills BattleMstList, while the single-record overload below sets
        /// BattleMst. The two properties are independent. AddRange throws ArgumentNullException for
        /// a null array.
        /// </summary>
        public static void SetBattleMst(BattleMstRecord[] array)
        {
            BattleMstList = new List<BattleMstRecord>();
            BattleMstList.AddRange(array);
        }

        /// <summary>
        /// Only the passed record remains stored, so a null argument leaves BattleMst null.
        /// </summary>
        public static void SetBattleMst(BattleMstRecord record)
        {
            BattleMst = new BattleMstRecord();
            BattleMst = record;
        }

        public static void SetBattleSoloMst(BattleSoloMstRecord record)
        {
            BattleSoloMst = new BattleSoloMstRecord();
            BattleSoloMst = record;
        }

        /// <summary>
        /// Each call discards the previous list and holds a copy of the array's elements. For
        /// example, passing an array of 4 gives a 4-item list no matter what was there before.
        /// </summary>
        public static void SetBattleUserDataRecordList(BattleUserDataRecord[] array)
        {
            BattleUserDataRecordList = new List<BattleUserDataRecord>();
            BattleUserDataRecordList.AddRange(array);
        }

        public static void SetBattleUserUnitDataRecordList(BattleUserUnitDataRecord[] array)
        {
            BattleUserUnitDataRecordList = new List<BattleUserUnitDataRecord>();
            BattleUserUnitDataRecordList.AddRange(array);
        }

        /// <summary>
        /// Replaces the list with an empty one. This is the only way to drop earlier entries, since
        /// SetBattleResultFriendInfoList only appends.
        /// </summary>
        public static void ResetBattleResultFriendInfoList()
        {
            BattleResultFriendInfoList = new List<BattleResultFriendInfoDataModel.BattleResultFriendInfoEntity>();
        }

        /// <summary>
        /// Appends one entry per call, so a result screen showing several users needs one call per
        /// response, normally after ResetBattleResultFriendInfoList.
        /// </summary>
        public static void SetBattleResultFriendInfoList(BattleResultFriendInfoDataSelectRes battleResultFriendInfoDataSelectRes)
        {
            // Creates the list on first use, so appending works even if Reset was never called.
            if (BattleResultFriendInfoList == null)
            {
                BattleResultFriendInfoList = new List<BattleResultFriendInfoDataModel.BattleResultFriendInfoEntity>();
            }
            // Bundles six fields of the response into a single entity that BattleResultCommonModel
            // later searches by userData.userId.
            BattleResultFriendInfoDataModel.BattleResultFriendInfoEntity friend = new BattleResultFriendInfoDataModel.BattleResultFriendInfoEntity(
                battleResultFriendInfoDataSelectRes.userData,
                battleResultFriendInfoDataSelectRes.userUnitData,
                battleResultFriendInfoDataSelectRes.colosseumUserData,
                battleResultFriendInfoDataSelectRes.guildData,
                battleResultFriendInfoDataSelectRes.friendData,
                battleResultFriendInfoDataSelectRes.friendMeterPointData);
            // No duplicate check is made. Adding the same user twice leaves two entries, and a
            // FirstOrDefault lookup returns the earlier one.
            BattleResultFriendInfoList.Add(friend);
        }

        public static void SetBattleResultTeamDataRecord(BattleResultTeamDataRecord[] array)
        {
            BattleResultTeamDataRecordList = new List<BattleResultTeamDataRecord>();
            BattleResultTeamDataRecordList.AddRange(array);
        }

        public static void SetBattleResultUserDataRecord(BattleResultUserDataRecord[] array)
        {
            BattleResultUserDataRecordList = new List<BattleResultUserDataRecord>();
            BattleResultUserDataRecordList.AddRange(array);
        }

        public static void SetBattleResultUserDetailDataRecord(BattleResultUserDetailDataRecord[] array)
        {
            BattleResultUserDetailDataRecordList = new List<BattleResultUserDetailDataRecord>();
            BattleResultUserDetailDataRecordList.AddRange(array);
        }

        /// <summary>
        /// Despite its name, this fills BattleResultRewardItemDataRecordList.
        /// </summary>
        public static void SetBattleResultRewardDataRecord(BattleResultRewardItemDataRecord[] array)
        {
            BattleResultRewardItemDataRecordList = new List<BattleResultRewardItemDataRecord>();
            BattleResultRewardItemDataRecordList.AddRange(array);
        }

        public static void SetBattleResultRewardItemExDataRecord(BattleResultRewardItemExDataRecord[] array)
        {
            BattleResultRewardItemExDataRecordList = new List<BattleResultRewardItemExDataRecord>();
            BattleResultRewardItemExDataRecordList.AddRange(array);
        }

        /// <summary>
        /// Stores a single record; the before and after ranks in it are the basis of
        /// BattleResultCommonModel.IsRankUp.
        /// </summary>
        public static void SetBattleUserRankLogRecord(BattleUserRankLogRecord record)
        {
            BattleUserRankLogRecord = new BattleUserRankLogRecord();
            BattleUserRankLogRecord = record;
        }

        /// <summary>
        /// Must run before BattleResultCommonModel.InitializeBattleResultViewData, which copies
        /// this property into its own field.
        /// </summary>
        public static void SetUserDataRecord(UserDataRecord record)
        {
            UserDataRecord = new UserDataRecord();
            UserDataRecord = record;
        }

        /// <summary>
        /// Sets the user record and its battle log together, so the two always come from the same
        /// call.
        /// </summary>
        public static void SetColosseumUserDataRecord(ColosseumUserDataRecord record, ColosseumUserBattleLogRecord logRecord)
        {
            ColosseumUserData = new ColosseumUserDataRecord();
            ColosseumUserBattleLogData = new ColosseumUserBattleLogRecord();
            ColosseumUserData = record;
            ColosseumUserBattleLogData = logRecord;
        }

        public static void SetBattleResultSoloUserDataRecord(BattleResultSoloUserDataRecord record)
        {
            BattleResultSoloUserData = new BattleResultSoloUserDataRecord();
            BattleResultSoloUserData = record;
        }

        /// <summary>
        /// The Solo setters hold a single record each and are separate from the list properties set
        /// by SetBattleResultRewardDataRecord and SetBattleResultRewardItemExDataRecord.
        /// </summary>
        public static void SetBattleResultSoloRewardItemDataRecord(BattleResultRewardItemDataRecord record)
        {
            BattleResultSoloRewardItemData = new BattleResultRewardItemDataRecord();
            BattleResultSoloRewardItemData = record;
        }

        public static void SetBattleResultSoloRewardItemExDataRecord(BattleResultRewardItemExDataRecord record)
        {
            BattleResultSoloRewardItemExData = new BattleResultRewardItemExDataRecord();
            BattleResultSoloRewardItemExData = record;
        }

        public static void SetBattleResultSoloFirstClearRewardDataRecord(BattleResultSoloFirstClearRewardDataRecord record)
        {
            BattleResultSoloFirstClearRewardData = new BattleResultSoloFirstClearRewardDataRecord();
            BattleResultSoloFirstClearRewardData = record;
        }

        public static void SetBattleResultSoloCategoryClearRewardDataRecord(BattleResultSoloCategoryClearRewardDataRecord record)
        {
            BattleResultSoloCategoryClearRewardData = new BattleResultSoloCategoryClearRewardDataRecord();
            BattleResultSoloCategoryClearRewardData = record;
        }

        /// <summary>
        /// This is the only list setter that accepts a null array. Null leaves an empty list rather
        /// than null, so readers can iterate it without a check.
        /// </summary>
        public static void SetBattleFirstRelationRewardDataRecord(BattleFirstRelationRewardDataRecord[] array)
        {
            BattleFirstRelationRewardDataList = new List<BattleFirstRelationRewardDataRecord>();
            // Skipping AddRange on null avoids the ArgumentNullException it would throw.
            if (array != null)
            {
                BattleFirstRelationRewardDataList.AddRange(array);
            }
        }
    }
}
