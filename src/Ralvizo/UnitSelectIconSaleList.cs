using Lorroren;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Ralvizo
{
	/// <summary>
	/// Owned-unit list for selling, with texts for the sale count and the reward.
	/// </summary>
	public class UnitSelectIconSaleList : BaseList
	{
		/// <summary>
		/// ユニットの属性アイコン
		/// </summary>
		public Sprite spriteElementIcon;

		/// <summary>
		/// ユニットの属性フレーム
		/// </summary>
		public Sprite spriteElementFrame;

		/// <summary>
		/// ユニットのアイコン
		/// </summary>
		public Sprite spriteUnitIcon;

		/// <summary>
		/// ユニット売却数
		/// </summary>
		public Text unitCountText;

		/// <summary>
		/// 獲得報酬
		/// </summary>
		public Text salePriceText;

		/// <summary>
		/// ユニットアイコン格納
		/// </summary>
		private List<UnitIconButtonView> unitIconList = new List<UnitIconButtonView>();

		/// <summary>
		/// 所持ユニットリスト
		/// </summary>
		public List<UnitIconButtonModel> myUnitModelList = new List<UnitIconButtonModel>();



		/// <summary>
		/// ユニットリスト初期化
		/// </summary>
		/// <param name="unitIconPrefab">ユニットアイコンのプレファブ</param>
		/// <param name="selectUnitPrefab">選択済みユニットアイコンのプレファブ</param>
		/// <param name="selectUnit">選択済みユニットモデルリスト</param>
		/// <returns>ユニットアイコンのリストを返す</returns>
		public IEnumerator Initialize(GameObject unitIconPrefab, List<UnitIconButtonModel> selectUnitPrefab = null, List<long> selectUnit = null)
		{
			yield return null;
		}

		/// <summary>
		/// ソートフィルター処理
		/// </summary>
		/// <param name="model">モデル</param>
		public void SortFilter(UnitSortSaleMenuModel model)
		{
			this.clear(unitIconList);

			// The query is lazy. Filter and sort only build a chain, and nothing runs until
			// sortList is enumerated below.
			var sortList =

				from x in myUnitModelList.AsEnumerable()
				select x;

			// 属性でフィルター
			sortList = filterAttributeType(sortList, model.AttributePassList);

			// 項目でソート
			sortList = sortColumnType(sortList, model.SelectedColumnType, model.SelectedSortType);

			// The icons of the units that passed come back under this list, in the sorted order.
			foreach (var unitModel in sortList)
			{
				unitIconList.FindAll(view => view.unitIconButtonModel == unitModel).ForEach(view => view.transform.SetParent(this.transform));
			}
		}

		// 属性でフィルターかける
		private IEnumerable<UnitIconButtonModel> filterAttributeType(IEnumerable<UnitIconButtonModel> list, List<int> passList)
		{
			// A unit passes only if its element is in passList. An empty passList keeps no units.
			return list.Where(model => passList.Contains(model.UnitMst.element));
		}

		/// <summary>
		/// Column types not listed here return the list in its given order.
		/// </summary>
		private IEnumerable<UnitIconButtonModel> sortColumnType(IEnumerable<UnitIconButtonModel> list, SortColumnTypeForUnit columnType, SortType sortType)
		{
			switch (columnType)
			{
				case SortColumnTypeForUnit.CreateTime:
					return sort(list, model => model.UserUnitData.createdTime, sortType);

				case SortColumnTypeForUnit.Rarity:
					return sort(list, model => model.UnitMst.rarity, sortType);

				case SortColumnTypeForUnit.Level:
					return sort(list, model => model.UserUnitData.unitLevel, sortType);

				case SortColumnTypeForUnit.Hp:
					return sort(list, model => model.UserUnitData.unitHp, sortType);

				case SortColumnTypeForUnit.Atk:
					return sort(list, model => model.UserUnitData.unitAttack, sortType);

				case SortColumnTypeForUnit.Pow:
					return sort(list, model => model.UserUnitData.unitPower, sortType);

				case SortColumnTypeForUnit.Luck:
					return sort(list, model => model.UserUnitData.unitLuck, sortType);
			}

			return list;
		}
	}
}
