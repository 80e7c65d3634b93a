/*
 * On OK, flushes the sibling UnitSortMenuModel and sends it via ExecuteEvents to
 * IUnitSortPopUpEventHandler components on the controller's GameObject through ExecSort.
 */
namespace Ralvizo
{
	using UnityEngine;
	using UnityEngine.UI;
	using UnityEngine.EventSystems;

	public class UnitSortMenuView : BaseUnitView
	{
		public void OnClickSortOkButton()
		{
			var unitSortMenuModel = this.GetComponent<UnitSortMenuModel>().GetFlushData();
			ExecuteEvents.Execute<IUnitSortPopUpEventHandler>(this.controller.gameObject, null, (controller, data) =>
				{
					controller.ExecSort(unitSortMenuModel);
				});
		}


	}
}
