/*
 * Creates one icon under this object for every unit the user owns, and provides attribute
 * filtering and column sorting over UnitIconButtonModel entries. Initialize instantiates the
 * prefab once per unit and keeps each view in unitIconList. SortFilter clears those icons and
 * starts a lazy query over myUnitModelList.
 */
using Lorroren;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Ralvizo
{
	public class UnitSelectIconList : BaseList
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
		/// <returns>ユニットアイコンのリストを返す</returns>
		public IEnumerator Initialize(GameObject unitIconPrefab)
		{
			// Each owned unit record yields one instantiated icon whose model is initialized from
			// that record's ID.
			UserUnitDataAccess userUnitDataAccess = new UserUnitDataAccess();
			var userUnitDataList = userUnitDataAccess.GetUserUnitDataListByUserId();
			foreach (var userUnitData in userUnitDataList)
			{
				// オブジェクト生成
				var obj = Instantiate(unitIconPrefab);
				obj.transform.SetParent(this.transform);

				// モデル初期化
				var model = obj.GetComponent<UnitIconButtonModel>();
				model.Initialize(userUnitData.userUnitDataId);

				// ビュー
				var view = obj.GetComponent<UnitIconButtonView>();

				// リスト格納
				unitIconList.Add(view);
			}

			// All the work happens before this single yield, so the icons exist after the
			// coroutine's first step.
			yield return null;
		}

		/// <summary>
		/// ソートフィルター処理
		/// </summary>
		/// <param name="model">モデル</param>
		public void SortFilter(UnitSortMenuModel model)
		{
			this.clear(unitIconList);

			var sortList =

				from x in myUnitModelList.AsEnumerable()
				select x;

			sortList = filterAttributeType(sortList, model.ElementPassList);
		}

		// 属性でフィルターかける
		private IEnumerable<UnitIconButtonModel> filterAttributeType(IEnumerable<UnitIconButtonModel> list, List<int> passList)
		{
			// Keeps only models whose unit element appears in passList; an empty passList removes
			// every model.
			return list.Where(model => passList.Contains(model.UnitMst.element));
		}

		private IEnumerable<UnitIconButtonModel> sortColumnType(IEnumerable<UnitIconButtonModel> list, SortColumnTypeForUnit columnType, SortType sortType)
		{
			// Each case picks the key the sort helper orders by: creation time, level and stats
			// come from the user's unit data, and rarity comes from the unit master.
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

			// A column type with no case leaves the list in the order it came in.
			return list;
		}
	}
}
