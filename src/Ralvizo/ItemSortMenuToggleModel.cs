/*
 * Tags one toggle with the element, category, sort column and sort order it stands for. IsOn reads
 * and writes the Toggle component on the same object on every access, so that component must be
 * present.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Ralvizo {
    public class ItemSortMenuToggleModel : MonoBehaviour {
        //====================================================
        // データ項目
        //====================================================
        // 属性
        public ElementType ElementType;
        // ユニット種類
        public CategoryType CategoryType;
        // ソート項目
        public SortColumnType ColumnType;
        // ソート順
        public SortType SortType;

        //====================================================
        // プロパティ
        //====================================================
        // 選択状態
        public bool IsOn {
            get {
                return GetComponent<Toggle> ().isOn;
            }
            set {
                GetComponent<Toggle> ().isOn = value;
            }
        }        
    }
}
