/*
 * Builds one target's material list from its material master records, sorted by item id, with a
 * new T for each record, because one model instance returns the same ItemMaterialData object on
 * every call.
 */
using UnityEngine;
using Ralvizo;
using System.Collections.Generic;
using System.Linq;

namespace Ralvizo {
	/// <summary>
	/// 進化素材データの生成
	/// </summary>
	public class UnitEvolutionItemMaterial {
        public List<UnitEvolutionModel.ItemMaterialData> GetItemMatetila<T>(List<UnitEvolutionMaterialMstRecord> unitEvolutionMaterialMstRecordList) where T : UnitEvolutionModel, new() {
            List<UnitEvolutionModel.ItemMaterialData> itemMaterialList = new List<UnitEvolutionModel.ItemMaterialData>();
            foreach (UnitEvolutionMaterialMstRecord record in unitEvolutionMaterialMstRecordList.OrderBy(u => u.evolutionMaterialItemId)) {

                T evolutionMaterial = new T();
                itemMaterialList.Add(evolutionMaterial.InitItemMaterial(record));
            }
            return itemMaterialList;
        }
	}
}
