/*
 * Opens the sale page's sort popup; the cast requires the controller to be a
 * UnitListSalePageController.
 */
namespace Ralvizo
{
	public class UnitSortSaleButtonView : BaseUnitView
	{
		public void OnClickOpenPopUpButton()
		{
			var pageController = (UnitListSalePageController)this.controller;
			pageController.OpenPopUpUnitSort ();
		}
	}
}
