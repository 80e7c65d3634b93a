/*
 * Reads, adds and removes unit selection rows in a local cache table, keyed by userUnitDataId.
 * Each read first calls CheckSelectionTable, which only tests that the UnitSelectionDataRecord
 * cache file exists. A missing file gives null from the list and single-row reads, and an empty
 * dictionary from the keyed read. Inserts write isRegist = 1 with the current AppUtilty.UserId,
 * and the keyed read returns only rows with isRegist = 1.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace Ralvizo
{
	public class UnitSelectionDataAccess
	{
		
		//====================================================
		// unitSelection.dbからのレコード取得
		//====================================================

		public List<UnitSelectionDataRecord> GetAllList() {
			// Returns null, not an empty list, when the cache file is absent.
			if (!CheckSelectionTable ()) {
				return null;
			}

			return AppUtilty.GetData<UnitSelectionDataRecord> (this, filter: null);
		}

		public UnitSelectionDataRecord GetDataByUserUnitDataId(long userUnitDataId) {

			ParameterExpression parameter = Expression.Parameter (typeof(UnitSelectionDataRecord), "w");

			if (!CheckSelectionTable ()) {
				return null;
			}

			// Builds w => w.userUnitDataId == userUnitDataId by hand: the property is read through
			// its getter method, and the value through a member of a constant anonymous object.
			var filter = Expression.Lambda<Func<UnitSelectionDataRecord, bool>> (
				Expression.Equal (
					Expression.Property (parameter
						, typeof(UnitSelectionDataRecord).GetMethod("get_userUnitDataId")
					)
					, Expression.Property (Expression.Constant (new { userUnitDataId = userUnitDataId }), "userUnitDataId")
				), parameter);

			// Null when nothing matches; the first row when several match.
			return AppUtilty.GetData<UnitSelectionDataRecord> (this, filter).FirstOrDefault ();
		}

        public Dictionary<long, UnitSelectionDataRecord> GetAllDataKeyUserUnitDataId() {
			Dictionary<long, UnitSelectionDataRecord> result = new Dictionary<long, UnitSelectionDataRecord> ();
			ParameterExpression parameter = Expression.Parameter (typeof(UnitSelectionDataRecord), "w");
			if (!CheckSelectionTable ()) {
				return result;
			}
			// Keeps rows whose isRegist equals 1; isRegist must be an int for Expression.Equal to
			// accept the int constant.
			var filter = Expression.Lambda<Func<UnitSelectionDataRecord, bool>> (
				Expression.Equal (
					Expression.Property (parameter
						, typeof(UnitSelectionDataRecord).GetMethod("get_isRegist")
					)
					, Expression.Constant (1)
				), parameter);

			var data = AppUtilty.GetData<UnitSelectionDataRecord> (this, filter);
			// ToDictionary throws ArgumentException if two registered rows share a userUnitDataId.
			return data.ToDictionary (r => r.userUnitDataId);
        }

		//====================================================
		// データ登録
		//====================================================

        /// <summary>
        /// レコードデータの登録を行う
        /// </summary>
        /// <param name="userUnitDataId">登録するユーザーユニットデータID</param>
        public void InsertUnitSelectionData(long userUnitDataId) {
			var record = new UnitSelectionDataRecord ();

			record.userUnitDataId = userUnitDataId;
			record.userId = AppUtilty.UserId;
			record.isRegist = 1;

			LocalDBManager.Instance.LocalInsertData<UnitSelectionDataRecord>(record);
			return;
		}

		//====================================================
		// データ削除
		//====================================================

        /// <summary>
        /// レコードデータの削除を行う
        /// </summary>
        /// <param name="userUnitDataId">削除するユーザーユニットデータID</param>
        public void DeleteUnitSelectionData(long userUnitDataId) {

            // Removes by id without checking that the table file exists first.
            LocalDBManager.Instance.Delete<UnitSelectionDataRecord> (userUnitDataId);
            return;
        }

        public void DeleteUnitSelectionDataByIdList(object[] deleteUserUnitDataIdList){
            // Passes the boxed id array unchanged to LocalDBManager.DeleteList for a batch
            // removal.
            LocalDBManager.Instance.DeleteList<UnitSelectionDataRecord> (deleteUserUnitDataIdList);
        }

		//====================================================
		// テーブルの存在チェック
		//====================================================
		public bool CheckSelectionTable() {

			if (!System.IO.File.Exists(LocalDBManager.Instance.localCachePath(typeof(UnitSelectionDataRecord)))) {
				return false;
			}

			return true;
		}

	}
}
