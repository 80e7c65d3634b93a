/*
 * Fills unit icons for a stone exchange entry from its prize data: CreateUnitIcon instantiates a
 * new icon under unitIcon, while SetUnitIcon fills the icon already on popupUnitIcon, both through
 * setUnitIconData.
 */
using UnityEngine;

using Lorroren.Common;

namespace Ralvizo
{
	public class StoneChangeUnitIconView : MonoBehaviour
	{
		//Prefab.
		public GameObject objUnitIconBasePrefab;

		//ユニットアイコン
		public GameObject unitIcon;

		//タップして表示するユニットアイコン
		public GameObject popupUnitIcon;

		/// <summary>
		/// ユニットアイコンを生成
		/// </summary>
		public void CreateUnitIcon(StoneChangeListModel stoneChangeModel)
		{
			GameObject objUnitIcon = Instantiate(objUnitIconBasePrefab);
			objUnitIcon.transform.SetParent(this.unitIcon.transform, false);

			UnitIcon unitIconCompo = objUnitIcon.GetComponent<UnitIcon>();

			setUnitIconData(unitIconCompo, stoneChangeModel);
		}

		/// <summary>
		/// ユニットアイコンをセットする
		/// </summary>
		public void SetUnitIcon(StoneChangeListModel stoneChangeModel)
		{
			UnitIcon unitIconCompo = popupUnitIcon.GetComponent<UnitIcon>();
			setUnitIconData(unitIconCompo, stoneChangeModel);
		}

		/// <summary>
		/// ユニットアイコンデータをセットする
		/// </summary>
		private void setUnitIconData(UnitIcon unitIcon, StoneChangeListModel stoneChangeModel)
		{
			// Level is fixed at 1 and its label hidden, and the new badge is hidden too; stars,
			// max stars and element come from the prize, the sprite from the model.
			UnitIcon.UnitIconData unitIconData = new UnitIcon.UnitIconData();
			unitIconData.iLv = 1;
			unitIconData.iStar = stoneChangeModel.PrizeMst.rarity;
			unitIconData.iStarMax = stoneChangeModel.PrizeMst.maxRarity;
			unitIconData.iElement = stoneChangeModel.PrizeMst.element;
			unitIconData.spriteUnit = stoneChangeModel.unitIconSprite;

			unitIcon.SetUI(unitIconData);
			unitIcon.SetActiveLv(false);
			unitIcon.SetActiveNew(false);
		}

	}
}
