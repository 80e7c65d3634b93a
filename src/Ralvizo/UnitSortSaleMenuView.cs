/*
 * On OK, flushes the sibling UnitSortSaleMenuModel and hands it to the controller, which must be a
 * UnitListSalePageController.
 */
namespace Ralvizo
{
	using UnityEngine;
	using UnityEngine.UI;

	public class UnitSortSaleMenuView : BaseUnitView
	{
		public void OnClickSortOkButton()
		{
			var unitSortSaleMenuModel = this.GetComponent<UnitSortSaleMenuModel>().GetFlushData();
			var pageController = (UnitListSalePageController)this.controller;
			pageController.OnClickSortOkButton (unitSortSaleMenuModel);
		}
	}
}
