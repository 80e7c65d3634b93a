/*
 * Reads user unit records from the local store through AppUtilty.GetData, each query passing this
 * object and, where needed, an expression filter; deletions go through LocalDBManager. Several
 * filters compare against AppUtilty.UserId, which is read when the expression is evaluated, so
 * results follow whichever user id is current at that moment.
 */
namespace Ralvizo
{

    using System.Collections.Generic;
    using System.Linq;
    using Lorroren.Common;
    using Lorroren;
    using System.Linq.Expressions;
    using System;

    /// <summary>
    /// ユニットテーブルのGET系処理クラス
    /// </summary>
    public class UserUnitDataAccess
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public UserUnitDataAccess()
        {
        }

        #region public
        /// <summary>
        /// ユーザーユニットリストデータ取得メソッド
        /// </summary>
        /// <returns>complete success</returns>
        public List<UserUnitDataRecord> GetUserUnitDataList()
        {
            // No filter is given, so this returns whatever GetData yields for the whole table,
            // with no user id restriction.
            return AppUtilty.GetData<UserUnitDataRecord>(this);
        }

        /// <summary>
        /// ユーザーユニットデータ取得メソッド
        /// </summary>
        /// <returns>complete success</returns>
        public UserUnitDataRecord GetUserUnitData(long userUnitDataId)
        {
            Expression<Func<UserUnitDataRecord, bool>> condition = w => w.userUnitDataId == userUnitDataId;
            // Returns the first matching record, or the type's default value when no record has
            // that id.
            return AppUtilty.GetData<UserUnitDataRecord>(this, condition).FirstOrDefault();
        }

        public List<UserUnitDataRecord> GetUserUnitDataListByUserId()
        {
            Expression<Func<UserUnitDataRecord, bool>> condition = w => w.userId == AppUtilty.UserId;
            return AppUtilty.GetData<UserUnitDataRecord>(this, condition);
        }

        /// <summary>
        /// 指定したユニット所持状態のリストを返す
        /// 
        /// 対象外ユニットは省く
        /// </summary>
        /// <param name="unitStatus">ユニット所持状態</param>
        /// <returns>該当のユニットデータのリスト</returns>
        public List<UserUnitDataRecord> GetUserUnitDataListByUnitStatus(int unitStatus)
        {
            // Protected units are left out, so the list holds only the current user's unprotected
            // units with the given status.
            Expression<Func<UserUnitDataRecord, bool>> condition = w => w.unitStatus == unitStatus
                && w.userId == AppUtilty.UserId && w.protect == false;
            return AppUtilty.GetData<UserUnitDataRecord>(this, condition);
        }

        /// <summary>
        /// 指定したユニット以外のユニットで所持状態が「通常」のユニットリストを返す
        /// （強化吸収素材選択のリストアップ時に使用）。
        /// </summary>
        /// <param name="userUnitDataId">選択された素材唯一キー</param>
        /// <returns>該当の素材リストを返す</returns>
        public List<UserUnitDataRecord> GetMaterialUnit(long userUnitDataId)
        {
            // Keeps the current user's units with status 0 other than the given id, so the
            // selected unit never appears as its own material.
            Expression<Func<UserUnitDataRecord, bool>> condition = w => w.userUnitDataId != userUnitDataId 
                && w.userId == AppUtilty.UserId && w.unitStatus == 0;
            return AppUtilty.GetData<UserUnitDataRecord>(this, condition);
        }

        /// <summary>
        /// 所持中のユニット数を返す関数
        /// </summary>
        /// <returns>マッチした件数</returns>
        public int GetUserUnitDataCount()
        {
            int holdCount = 0;
            // Counts records whose unitStatus is 0; this filter has no user id condition, and the
            // count from GetCount is cast to int.
            Expression<Func<UserUnitDataRecord, bool>> condition = w => w.unitStatus == holdCount;
            return (int)AppUtilty.GetCount<UserUnitDataRecord>(this, condition);
        }

        /// <summary>
        /// ユーザーユニットの削除処理
        /// </summary>
        /// <param name="deleteUserUnitDataIdList">削除したいユーザーユニットIDリスト</param>
        public void DeleteUserUnitDataByUserUnitDataIdList(object[] deleteUserUnitDataIdList)
        {
            // The ids are handed to DeleteList as one object array, so the whole batch goes in a
            // single call.
            SingletonMonoBehaviour<LocalDBManager>.Instance.DeleteList<UserUnitDataRecord>(deleteUserUnitDataIdList);
        }
        #endregion public
    }
}
