/*
 * Holds the state of the item sort and filter menu. Every frame it keeps at least one category
 * toggle and one element toggle on, and shows the filter panel only when the first two category
 * toggles are off. GetFlushData turns the current toggles into lists of element and category ids
 * plus the chosen sort column and order. Reset turns all filters back on and selects the first
 * sort toggle.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using Lorroren.Localize;

namespace Ralvizo {
    public class ItemSortMenuModel : MonoBehaviour {
        /// <summary>
        /// First category id covered by the Expend toggle, which adds three consecutive ids.
        /// </summary>
        private const int ITEM_CATEGORY_EXPEND = 7;
        private List<int> attributePassList = new List<int>();
        private List<int> categoryPassList = new List<int>();
        private SortColumnType selectedColumnType = SortColumnType.UpdatedTime;
        private SortType selectedSortType = SortType.Desc;
        [SerializeField]
        private GameObject objFilter;
        [SerializeField]
        private List<ItemSortMenuToggleModel> elementToggleList;
        [SerializeField]
        private List<ItemSortMenuToggleModel> categoryToggleList;
        [SerializeField]
        private List<ItemSortMenuToggleModel> sortToggleList;

        /// <summary>
        /// Index of the last clicked toggle, set by OnClickAttributeCheck and OnClickCategoryCheck;
        /// this is the toggle switched back on when the user turns every toggle off.
        /// </summary>
        private int iCheckAttributeIndex = 0;
        private int iCheckCategoryIndex = 0;

        public List<int> AttributePassList {
            get {
                return attributePassList;
            }
        }

        public List<int> CategoryPassList {
            get {
                return categoryPassList;
            }
        }

        public SortColumnType SelectedColumnType {
            get {
                return selectedColumnType;
            }
        }

        public SortType SelectedSortType {
            get {
                return selectedSortType;
            }
        }

        void Update () {

            DisplayAttributeList ();
            DisplayCategoryCheck ();
            DisplayAttributeCheck ();
        }

        //==============================================
        // 属性の表示切り替え
        //==============================================
        public void DisplayAttributeList () {

            // Only the first two category toggles are checked; the others don't affect the filter
            // panel.
            bool bCategoryFlag = !categoryToggleList[0].IsOn && !categoryToggleList[1].IsOn;
            if ( bCategoryFlag ) {
                objFilter.SetActive ( true );
            } else {
                objFilter.SetActive (false);
            }
        }

        //==============================================
        // カテゴリのトグルチェック
        //==============================================
        public void DisplayCategoryCheck () {
            // If the user turns off the last remaining toggle, the next frame switches the last
            // clicked one back on.
            if (categoryToggleList.All (s => !s.IsOn)) {
                categoryToggleList[iCheckCategoryIndex].GetComponent<Toggle> ().isOn = true;
            }
        }

        //==============================================
        // 属性のトグルチェック
        //==============================================
        public void DisplayAttributeCheck () {
            if ( elementToggleList.All ( s => !s.IsOn ) ) {
                elementToggleList[iCheckAttributeIndex].GetComponent<Toggle> ().isOn = true;
            }
        }
        public void OnClickAttributeCheck ( int index ) {
            iCheckAttributeIndex = index;
        }
        public void OnClickCategoryCheck ( int index ) {
            iCheckCategoryIndex = index;
        }

        /// <summary>
        /// Clears and refills the same lists the properties expose, so callers holding those lists
        /// see the new contents.
        /// </summary>
        public ItemSortMenuModel GetFlushData () {
            AttributePassList.Clear ();
            foreach (var toggle in elementToggleList) {
                if (!toggle.IsOn) continue;
                AttributePassList.Add ((int) toggle.ElementType);
            }

            CategoryPassList.Clear ();
            foreach (var toggle in categoryToggleList) {
                if (!toggle.IsOn) continue;
                if (toggle.CategoryType == CategoryType.Expend) {
                    // Enumerable.Range(7, 3) yields 7, 8 and 9, so one Expend toggle adds three
                    // category ids.
                    foreach (var categoryId in Enumerable.Range (ITEM_CATEGORY_EXPEND, 3)) {
                        CategoryPassList.Add (categoryId);
                    }
                    continue;
                }
                CategoryPassList.Add ((int) toggle.CategoryType);
            }

            // If several sort toggles are on, the last one in list order wins; if none is on, the
            // previous selection stays.
            foreach (var toggle in sortToggleList) {
                if (!toggle.IsOn) continue;
                selectedColumnType = toggle.ColumnType;
                selectedSortType = toggle.SortType;
            }
            return this;
        }

        public void Reset () {
            foreach (var item in elementToggleList) {
                item.IsOn = true;
            }
            foreach (var item in categoryToggleList) {
                item.IsOn = true;
            }
            foreach (var item in sortToggleList) {
                item.IsOn = false;
            }
            // All sort toggles are turned off first, so only the first one ends up selected.
            sortToggleList[0].IsOn = true;
        }

    }
}
