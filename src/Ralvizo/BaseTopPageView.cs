/*
 * Gives top-page views the active page controller from the page switcher, cast to
 * TopPageController.
 */
using UnityEngine;

using Lorroren.Common;

namespace Ralvizo
{
	public class BaseTopPageView : MonoBehaviour
	{
		protected TopPageController topPageController
		{
			get
			{
				return (TopPageController)SingletonGameObjectComponent<PageSwitcher>.Instance.currentPageController;
			}
		}
	}
}
