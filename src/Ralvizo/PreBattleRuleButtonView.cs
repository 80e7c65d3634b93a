/*
 * Rule button that passes its child Text label and configured BattleRuleType to the current
 * unit-select page controller when clicked.
 */
using Lorroren.Common;
using UnityEngine;
using UnityEngine.UI;

namespace Ralvizo {

	public class PreBattleRuleButtonView : MonoBehaviour
	{
		public BattleRuleType RuleType;


		private PreBattleUnitSelectController controller {
			// The cast fails at run time if the current page is another controller type.
			get { return (PreBattleUnitSelectController)Lorroren.Common.SingletonGameObjectComponent<PageSwitcher>.Instance.currentPageController; }
		}


		public void OnClick()
		{
			controller.OnClickSelectRule(gameObject.GetComponentInChildren<Text>().text, RuleType);
		}

	}
}
