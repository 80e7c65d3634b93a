/*
 * Forwards the quick-match button click to the current page, which must be a
 * BattleEntryDeckController.
 */
using UnityEngine;

namespace Ralvizo{
public class QuickMatchButtonView : MonoBehaviour
{
	private BattleEntryDeckController controller{
		get{ return (BattleEntryDeckController)Lorroren.Common.SingletonGameObjectComponent<PageSwitcher>.Instance.currentPageController; }
	}

	public void OnClicked()
	{
		controller.OnClickQuickMatch();
	}
}
}
