/*
 * Caches two lists in memory: the full item master list and the unit evolution material master
 * list. getMstData fills both from their access objects, and both properties return null until it
 * has run.
 */
using System.Collections.Generic;

namespace Ralvizo {
    // 孵化、強化等で必要なマスタを保存しておくクラス
    public class ItemMstCashModel {
        protected List<ItemMstRecord> itemMstAll;
        protected List<UnitEvolutionMaterialMstRecord> evolutionMaterialMstAll;

        protected ItemMstAccess itemMstAccess = new ItemMstAccess ();
        protected UnitEvolutionMaterialMstAccess unitEvolutionMaterialMstAccess = new UnitEvolutionMaterialMstAccess ();

        public ItemMstCashModel () {

        }

        public List<ItemMstRecord> ItemMstAll {
            get {
                return itemMstAll;
            }
        }

        public List<UnitEvolutionMaterialMstRecord> EvolutionMaterialMstAll {
            get {
                return evolutionMaterialMstAll;
            }
        }

        /// <summary>
        /// Must run before callers read either property; the stone view reads both
        /// EvolutionMaterialMstAll and ItemMstAll.
        /// </summary>
        public void getMstData () {
            evolutionMaterialMstAll = unitEvolutionMaterialMstAccess.GetAllList ();
            itemMstAll = itemMstAccess.GetAllList ();
        }
    }
}
