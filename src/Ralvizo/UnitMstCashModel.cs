/*
 * Caches the unit and skill master tables plus the player's favourite and sortie-selection flags
 * as dictionaries, each filled from its access object. getMstData loads both master tables and
 * then calls RefreshData. RefreshData reloads only the two user dictionaries, so it can be called
 * again later without touching master data. Until getMstData has run, all four properties return
 * null.
 */
using Lorroren;
using System.Collections.Generic;

namespace Ralvizo
{
	public class UnitMstCashModel
	{
        /// <summary>
        /// Assigned only in getMstData, as is the skill dictionary below; the two user dictionaries
        /// are keyed by long ids and reassigned on every RefreshData.
        /// </summary>
        protected Dictionary<int, UnitMstRecord> unitMstAll;
        protected Dictionary<int, UnitSkillMstRecord> unitSkillMstAll;
        protected Dictionary<long, UnitFavoriteDataRecord> unitFavoriteData;
        protected Dictionary<long, UnitSelectionDataRecord> unitSelectionData;

        protected UnitMstAccess unitMstAccess = new UnitMstAccess();
        protected UnitSkillMstAccess unitSkillMstAccess = new UnitSkillMstAccess();
        protected UnitFavoriteDataAccess unitFavoriteDataAccess = new UnitFavoriteDataAccess();
        protected UnitSelectionDataAccess unitSelectionDataAccess = new UnitSelectionDataAccess();

        /// <summary>
        /// ユニットマスタ取得
        /// </summary>
        public Dictionary<int, UnitMstRecord> UnitMstAll
        {
            get
            {
                return unitMstAll;
            }
        }

        /// <summary>
        /// スキルマスタ取得
        /// </summary>
        public Dictionary<int, UnitSkillMstRecord> UnitSKillMstAll
        {
            get
            {
                return unitSkillMstAll;
            }
        }

        /// <summary>
        /// ユニットお気に入り情報取得
        /// </summary>
        public Dictionary<long, UnitFavoriteDataRecord> UnitFavoriteData
        {
            get
            {
                return unitFavoriteData;
            }
        }
		
        /// <summary>
        /// ユニット出撃・非出撃情報取得
        /// </summary>
        public Dictionary<long, UnitSelectionDataRecord> UnitSelectionData
        {
            get
            {
                return unitSelectionData;
            }
        }

        /// <summary>
        /// 起動時１回
        /// </summary>
        public void getMstData()
        {
            unitMstAll = unitMstAccess.GetAllDataKeyUnitMstId();
            unitSkillMstAll = unitSkillMstAccess.GetAllDataKeyUnitSkillMstId();
            // Chained here so that one startup call fills all four dictionaries.
            RefreshData();
        }

        /// <summary>
        /// データの取得
        /// </summary>
        public void RefreshData()
        {
            // Each call reassigns both fields from their access objects and leaves the master
            // dictionaries as they are.
            unitFavoriteData = unitFavoriteDataAccess.GetAllDataKeyUserUnitDataId();
            unitSelectionData = unitSelectionDataAccess.GetAllDataKeyUserUnitDataId();
        }
	}
}
