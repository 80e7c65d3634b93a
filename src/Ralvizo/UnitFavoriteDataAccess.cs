/*
 * Reads, adds and removes favourite-unit rows in a local cache table, keyed by userUnitDataId.
 * Each read first calls CheckFavoriteTable, which only tests that the UnitFavoriteDataRecord cache
 * file exists, so a missing file gives null or an empty dictionary instead of a query. Inserts
 * here write isRegist = 1 with the current AppUtilty.UserId, and the dictionary read keeps only
 * rows with isRegist = 1.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace Ralvizo
{
	public class UnitFavoriteDataAccess
	{

		//====================================================
		// unitFavorite.dbからのレコード取得
		//====================================================

		public List<UnitFavoriteDataRecord> GetAllList() {
			// A missing cache file yields null here, unlike the empty dictionary from
			// GetAllDataKeyUserUnitDataId, so callers must null-check.
			if (!CheckFavoriteTable ()) {
				return null;
			}

			return AppUtilty.GetData<UnitFavoriteDataRecord> (this, filter: null);
		}

		public UnitFavoriteDataRecord GetDataByUserUnitDataId(long userUnitDataId) {

			ParameterExpression parameter = Expression.Parameter (typeof(UnitFavoriteDataRecord), "w");

			if (!CheckFavoriteTable ()) {
				return null;
			}

			// Builds the filter w => w.userUnitDataId == userUnitDataId by hand: the property is
			// read through its getter method, and the value through a member of a constant
			// anonymous object.
			var filter = Expression.Lambda<Func<UnitFavoriteDataRecord, bool>> (
				Expression.Equal (
					Expression.Property (parameter
						, typeof(UnitFavoriteDataRecord).GetMethod("get_userUnitDataId")
					)
					, Expression.Property (Expression.Constant (new { userUnitDataId = userUnitDataId }), "userUnitDataId")
				), parameter);
			
			// FirstOrDefault gives null when no row matches, and the first row when several match.
			return AppUtilty.GetData<UnitFavoriteDataRecord> (this, filter).FirstOrDefault ();
		}

        public Dictionary<long,UnitFavoriteDataRecord> GetAllDataKeyUserUnitDataId() {
			Dictionary<long, UnitFavoriteDataRecord> result = new Dictionary<long, UnitFavoriteDataRecord> ();
			ParameterExpression parameter = Expression.Parameter (typeof(UnitFavoriteDataRecord), "w");
			if (!CheckFavoriteTable ()) {
				return result;
			}

			// Keeps rows with isRegist equal to 1; Expression.Equal needs isRegist to be an int,
			// matching the int constant, or building the tree throws.
			var filter = Expression.Lambda<Func<UnitFavoriteDataRecord, bool>> (
				Expression.Equal (
					Expression.Property (parameter
						, typeof(UnitFavoriteDataRecord).GetMethod("get_isRegist")
					)
					, Expression.Constant (1)
				), parameter);

			var data = AppUtilty.GetData<UnitFavoriteDataRecord> (this, filter);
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
        public void InsertUnitFavoriteData(long userUnitDataId) {
			var record = new UnitFavoriteDataRecord ();

			record.userUnitDataId = userUnitDataId;
			record.userId = AppUtilty.UserId;
			record.isRegist = 1;

			LocalDBManager.Instance.LocalInsertData<UnitFavoriteDataRecord> (record);
			return;
		}

		//====================================================
		// データ削除
		//====================================================

        /// <summary>
        /// レコードデータの削除を行う
        /// </summary>
        /// <param name="userUnitDataId">削除するユーザーユニットデータID</param>
        public void DeleteUnitFavoriteData(long userUnitDataId) {

            // Hands the id straight to LocalDBManager.Delete without the table-existence check the
            // read methods make.
            LocalDBManager.Instance.Delete<UnitFavoriteDataRecord> (userUnitDataId);
            return;
        }

		//====================================================
		// テーブルの存在チェック
		//====================================================
		public bool CheckFavoriteTable() {

			if (!System.IO.File.Exists(LocalDBManager.Instance.localCachePath(typeof(UnitFavoriteDataRecord)))) {
				return false;
			}

			return true;
		}

	}
}
