/*
 * Holds one evolution target: its unit status, material list, evolution type and gold cost.
 * InitUnitStatus and InitItemMaterial fill objects owned by the instance through the Access
 * lookups and return those same objects. Because of this, each target and each material needs its
 * own UnitEvolutionModel.
 */
using UnityEngine;
using Ralvizo;
using System.Collections.Generic;

namespace Ralvizo{
	/// <summary>
	/// ユニット進化モデル
	/// 進化に関するデータ取得
	/// </summary>
	public class UnitEvolutionModel {
		private Access access = new Access ();
		private MstUnitStatus mstUnitStatus = new MstUnitStatus ();
		/// <summary>
		/// A single instance reused by every InitItemMaterial call on this model.
		/// </summary>
		private ItemMaterialData itemMaterial = new ItemMaterialData ();

		/// <summary>
		/// API取得にアクセスするクラスの定義
		/// </summary>
		private class Access{
			public UnitEvolutionMaterialMstAccess UnitEvolutionMaterialMst = new UnitEvolutionMaterialMstAccess ();
			public ItemMstAccess itemMstAccess = new ItemMstAccess ();
			public UnitMstAccess unitMstAccess = new UnitMstAccess ();
			public UnitSkillMstAccess unitSkillMstAccess = new UnitSkillMstAccess ();
			public UnitAbilitySetMstDataAccess unitAbilitySetMstAccess = new UnitAbilitySetMstDataAccess ();
			public UserItemDataAccess userItemDataAccess = new UserItemDataAccess ();
		}

		/// <summary>
		/// ユニット進化先のユニットの現在のステータス（進化するとスキルも変わるのでスキルも必要）
		/// </summary>
		public class MstUnitStatus {
			public UnitMstRecord unitMst;
			public UnitSkillMstRecord unitSkillMst;
			public List<UnitLogic.UnitAbilityData> unitAbilitySetMst;
		}

		public class ItemMaterialData{
			public UnitEvolutionMaterialMstRecord unitEvolutionMaterialMst;
			public ItemMstRecord itemMst;
			public UserItemDataRecord userItemData;

			public bool HasRequiredCnt{
				get{
					// True when the owned count reaches the required count, and a missing user
					// item record counts as zero owned. For example, num 3 with itemNum 5 gives
					// true, and num 1 with no record gives 0 >= 1, which is false.
					return this.unitEvolutionMaterialMst.num <= (this.userItemData != null ? this.userItemData.itemNum : 0);
				}
			}
		}

		#region "初期化処理"

		#region "MstUnitStatus初期化処理"

		/// <summary>
		/// Loads the target unit's master record first, because the skill lookup uses its
		/// unitSkillMstId and the ability lookup uses its unitMstId. It fills and returns this
		/// model's single mstUnitStatus object.
		/// </summary>
		public MstUnitStatus InitUnitStatus(int iEvolutionUnitId){

			this.mstUnitStatus.unitMst = this.access.unitMstAccess.GetDataByUnitMstId (iEvolutionUnitId);
			this.mstUnitStatus.unitSkillMst = this.access.unitSkillMstAccess.GetDataByUnitSkillMstId (this.mstUnitStatus.unitMst.unitSkillMstId);
            this.mstUnitStatus.unitAbilitySetMst = this.access.unitAbilitySetMstAccess.GetUnitAbilityData(this.mstUnitStatus.unitMst.unitMstId);

			return mstUnitStatus;
		}
		#endregion

		#region "Material初期化処理"
		/// <summary>
		/// 素材初期化処理
		/// </summary>
		/// <returns>The item material.</returns>
		/// <param name="unitEvolutionMaterialMst">Unit evolution material mst record.</param>
		public ItemMaterialData InitItemMaterial(UnitEvolutionMaterialMstRecord unitEvolutionMaterialMst){
			this.itemMaterial.unitEvolutionMaterialMst = unitEvolutionMaterialMst;
			this.itemMaterial.itemMst = this.access.itemMstAccess.GetDataByMstId (unitEvolutionMaterialMst.evolutionMaterialItemId);
			this.itemMaterial.userItemData = this.access.userItemDataAccess.GetDataByItemMstId (unitEvolutionMaterialMst.evolutionMaterialItemId);

			// Returns the shared field, so a second call on this model overwrites the first
			// result.
			return this.itemMaterial;
		}
		#endregion
		#endregion
		public int iEvolutionUnitId;
		public int iEvolutionType;
		public int iUseGold;
		
		public MstUnitStatus UnitStatus { get; set; }
		public List<ItemMaterialData> ItemMaterialList { get; set; }
	}

}
