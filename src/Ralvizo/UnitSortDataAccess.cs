/*
 * Stores unit sort settings as rows in a local cache table, numbering each new row from an
 * instance counter. Reads and DeleteAll first check, through checkUnitDeckActiveTable, that the
 * UnitSortDataRecord cache file exists; inserts do not.
 */
using System.Collections.Generic;
using System.Linq.Expressions;

namespace Ralvizo
{
	public class UnitSortDataAccess
	{
        /// <summary>
        /// Starts at 0 for each new instance and rises by one per insert, so two instances would
        /// hand out the same ids.
        /// </summary>
        int unitSortDataId;

		//====================================================
		// unitSort.dbからのレコード取得
		//====================================================

        public List<UnitSortDataRecord> GetUnitSortData()
        {
            if (!checkUnitDeckActiveTable())
            {
                return null;
            }
            return AppUtilty.GetData<UnitSortDataRecord>(this, filter: null);
        }

		//====================================================
		// データ登録
		//====================================================

        public void InsertUnitSortData(UnitSortType type, UnitGroupCategory category, int value, int trapId)
        {
            var record = new UnitSortDataRecord();
            record.unitSortDataId = unitSortDataId;
            record.type = (int)type;
            record.category = (int)category;
            record.value = value;
            record.trapId = trapId;

            LocalDBManager.Instance.LocalInsertData<UnitSortDataRecord>(record);
            // The counter advances only after LocalInsertData returns; if the insert throws, the
            // next insert reuses the id.
            unitSortDataId++;
            return;
        }

		//====================================================
		// データ削除
		//====================================================
        public void DeleteAll()
        {
            if (!checkUnitDeckActiveTable())
            {
                return;
            }
            LocalDBManager.Instance.DeleteAll<UnitSortDataRecord>();
        }

		/// <summary>
		/// unitSort.db存在確認
		/// </summary>
        public bool checkUnitDeckActiveTable()
		{
			if (!System.IO.File.Exists(LocalDBManager.Instance.localCachePath(typeof(UnitSortDataRecord)))) {
				return false;
			}

			return true;
		}
	}
}
