/*
 * Time-limit button that sends its child label and PreBattleDefine.Time value to the current
 * unit-select page controller. That controller stores the value, cast to int, as remaining time.
 */
using Lorroren.Common;
using UnityEngine;
using UnityEngine.UI;

namespace Ralvizo {
	public class PreBattleTimeButtonView : MonoBehaviour
	{
		
		public PreBattleDefine.Time time;

		private PreBattleUnitSelectController controller {
			get { return (PreBattleUnitSelectController)Lorroren.Common.SingletonGameObjectComponent<PageSwitcher>.Instance.currentPageController; }
		}

		public void OnClick()
		{
			controller.OnClickSelectTime(gameObject.GetComponentInChildren<Text>().text, time);
		}

	}
}
