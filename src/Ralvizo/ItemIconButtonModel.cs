/*
 * Pairs one user item record with its item master row, and for category 6 items also gathers the
 * unit evolution material, unit evolution and unit master records linked to that item. Initialize
 * is the only entry point and has to run before the properties mean anything; until then, and
 * whenever a lookup fails, the properties stay null or empty lists.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

using Lorroren.Common;


namespace Ralvizo
{
	public class ItemIconButtonModel
	{
		const int CATEGORY_TYPE_SEALSTONE = 6;
		protected UserItemDataRecord userItemData;

		public UserItemDataRecord UserItemData {
			get{ return this.userItemData; }

		}


		protected ItemMstRecord itemMst;

		public ItemMstRecord ItemMst {
			get{ return this.itemMst; }

		}

		/// <summary>
		/// Each model constructs its own data access objects; getUnitFilterData uses the unit and
		/// evolution ones.
		/// </summary>
		protected UserItemDataAccess userItemDataAccess = new UserItemDataAccess ();
		protected ItemMstAccess itemMstAccess = new ItemMstAccess ();
		protected UnitMstAccess unitMstAccess = new UnitMstAccess();
		protected UnitEvolutionMstAccess unitEvolutionMstAccess = new UnitEvolutionMstAccess();
		protected UnitEvolutionMaterialMstAccess unitEvolutionMaterialMstAccess = new UnitEvolutionMaterialMstAccess();

		protected List<UnitMstRecord> unitMstFilter = new List<UnitMstRecord>();
		public List<UnitMstRecord> UnitMstFilter {
			get{ return unitMstFilter; }
		}
		protected List<UnitEvolutionMstRecord> unitEvolutionMstFilter = new List<UnitEvolutionMstRecord>();
		public List<UnitEvolutionMstRecord> UnitEvolutionMstFilter {
			get{ return unitEvolutionMstFilter; }
		}
		protected List<UnitEvolutionMaterialMstRecord> evolutionMaterialMstFilter = new List<UnitEvolutionMaterialMstRecord> ();
		public List<UnitEvolutionMaterialMstRecord> EvolutionMaterialMstFilter {
			get { return evolutionMaterialMstFilter; }
		}


		public void Initialize(UserItemDataRecord keyRecord, ItemMstCashModel mstCash)
		{



			//アイテムのユーザデータ
			userItemData = keyRecord;
			//アイテムのマスターデータ
			itemMst = mstCash.ItemMstAll.FirstOrDefault(v => v.itemMstId == keyRecord.itemMstId);

			// A missing master row is logged and leaves ItemMst null, which ItemController uses to
			// drop the record; FirstOrDefault takes the first match if master ids repeat.
			if (itemMst == null) {
				ValbeTec.StaticUnityLoggerT<Debug>.Log ("[登録ミス]ユーザーアイテムのItemMstIdに紐づくアイテムマスタが登録されていません:" 
					+ keyRecord.itemMstId);
				return ;
			}

			// Only category 6 items look up linked units; for others the three filter lists stay
			// empty.
			if (itemMst.categoryType == CATEGORY_TYPE_SEALSTONE) {
				getUnitFilterData ();
			}

		}
		//戻り値の紐づくユニットがあるか
		private void getUnitFilterData(){

			//intitemMstRecordId→UnitEvolutionMaterialMstRecord
			evolutionMaterialMstFilter = unitEvolutionMaterialMstAccess.GetDataByEvolutionMaterialListId (itemMst.itemMstId);

			// The chain runs item id, evolution material records, evolution records, unit records;
			// each step stops at the first empty result and logs it, so the later lists keep their
			// initial empty contents.
			if (evolutionMaterialMstFilter.Count == 0) {
				ValbeTec.StaticUnityLoggerT<Debug>.Log ("[登録ミス]アイテムマスタのitemMstIdに紐づくUnitEvolutionMaterialMst.evolutionMaterialItemIdが登録されていません:" 
					+ itemMst.itemMstId);
				return ;
			}

			//UnitEvolutionMaterialMstRecord→UnitEvolutionMstRecordList
			unitEvolutionMstFilter = unitEvolutionMstAccess.GetDataByUnitEvolutionMst (evolutionMaterialMstFilter);
			if (unitEvolutionMstFilter.Count == 0) {
				ValbeTec.StaticUnityLoggerT<Debug>.Log ("[登録ミス]UnitEvolutionMaterialMst.evolutionMaterialListIdに紐づくUnitEvolutionMst.evolutionMaterialListIdが紐づくないかTypeが2ではありません");
				return ;
			}

			//UnitEvolutionMstRecordList→UnitMstRecordList
			unitMstFilter = unitMstAccess.GetDataByUnitMstId (unitEvolutionMstFilter);

			if (unitMstFilter.Count == 0) {
				ValbeTec.StaticUnityLoggerT<Debug>.Log ("[登録ミス]unitEvolutionMst.unitMstIdに紐づくUnitMst.unitMstIdの紐づきがないかrarity=5が登録されていません" + itemMst.itemMstId);
				return ;
			}
		}
	}
}
