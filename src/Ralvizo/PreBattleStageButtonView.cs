/*
 * Stage button that passes its child Text label and configured stage value to the current
 * unit-select page controller when clicked.
 */
using Lorroren.Common;
using UnityEngine;
using UnityEngine.UI;

namespace Ralvizo {
	public class PreBattleStageButtonView : MonoBehaviour
	{
		public PreBattleDefine.Stage StageType;


		private PreBattleUnitSelectController controller {
			// The cast fails at run time if the current page is another controller type.
			get { return (PreBattleUnitSelectController)Lorroren.Common.SingletonGameObjectComponent<PageSwitcher>.Instance.currentPageController; }
		}


		public void OnClick()
		{
			controller.OnClickSelectStage(gameObject.GetComponentInChildren<Text>().text, StageType);
		}

	}
}
