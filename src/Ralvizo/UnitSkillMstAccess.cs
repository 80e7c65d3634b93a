/*
 * Reads unit skill master rows. Single-id lookups use the whole table cached in
 * UnitDataCacheEntity.unitSkillMstList, refilled when it is null or empty.
 */
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace Ralvizo
{
	public class UnitSkillMstAccess
	{
		
		//====================================================
		// unitSkillMst.dbからのレコード取得
		//====================================================

		/// <summary>
		/// マスターユニットスキル情報を全て取得する。
		/// </summary>
		public List<UnitSkillMstRecord> GetAllList() {
			return AppUtilty.GetData<UnitSkillMstRecord> (this, filter: null);
		}

		/// <summary>
		/// CheckCacheReset runs first; a null or empty cache then triggers a full GetAllList, and a
		/// linear scan returns the match or null.
		/// </summary>
		public UnitSkillMstRecord GetDataByUnitSkillMstId(int unitSkillMstId) {
			// デバッグ編成か行動が終わったかをチェック
			UnitDataCacheEntity.CheckCacheReset ();
			// マスターデータ無しか取得用配列が0の場合
			if (null == UnitDataCacheEntity.unitSkillMstList || UnitDataCacheEntity.unitSkillMstList.Count == 0){
				// マスターデータ取得
				UnitDataCacheEntity.unitSkillMstList = GetAllList();
			}

			return UnitDataCacheEntity.unitSkillMstList.Where(w => w.unitSkillMstId == unitSkillMstId).FirstOrDefault();
		}

        public Dictionary<int, UnitSkillMstRecord> GetAllDataKeyUnitSkillMstId() {
            Dictionary<int, UnitSkillMstRecord> result = new Dictionary<int, UnitSkillMstRecord> ();
            List<UnitSkillMstRecord> list = AppUtilty.GetData<UnitSkillMstRecord> (this, filter: null);
            foreach(var rec in list){
				// Add throws ArgumentException on a repeated unitSkillMstId.
				result.Add (rec.unitSkillMstId, rec);
            }
            return result;
        }
	}

}
