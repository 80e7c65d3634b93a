/*
 * Sort menu state for the sale list. GetFlushData reads the checked attribute toggles into
 * AttributePassList, takes the column and order from the sort toggles, and returns this model.
 */
namespace Ralvizo
{
	using System.Collections.Generic;
	using UnityEngine;

	public class UnitSortSaleMenuModel : MonoBehaviour
	{
		[SerializeField] List<UnitSortSaleMenuToggleModel> AttributeToggleList;
		[SerializeField] List<UnitSortSaleMenuToggleModel> SortToggleList;

		List<int> attributePassList = new List<int>();		//属性条件格納リスト
		SortColumnTypeForUnit selectedColumnType = SortColumnTypeForUnit.CreateTime;
		SortType selectedSortType = SortType.Desc;

		/// <summary>
		/// 属性検索条件リスト
		/// </summary>
		public List<int> AttributePassList { get { return this.attributePassList; } }

		public SortColumnTypeForUnit SelectedColumnType { get { return this.selectedColumnType; } }
		public SortType SelectedSortType { get { return this.selectedSortType; } }
	

		public UnitSortSaleMenuModel GetFlushData()
		{
			//属性のチェック項目取得
			this.AttributePassList.Clear();
			foreach (var attribute in this.AttributeToggleList)
			{
				if(attribute.IsOn == false) continue;
				this.AttributePassList.Add((int)attribute.ElementType);
			}

			//ソートのチェック項目取得
			foreach (var sort in this.SortToggleList)
			{
				// The last checked sort toggle wins. With none checked, the previous choice stays,
				// starting at CreateTime and Desc.
				if(sort.IsOn == false) continue;
				this.selectedColumnType = sort.ColumnType;
				this.selectedSortType = sort.SortType;
			}

			return this;
		}
	}
}
