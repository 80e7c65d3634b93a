/*
 * Gives stone-exchange views a controller property that casts the page switcher's current page
 * controller to StoneChangeController each time it is read.
 */
using Lorroren.Common;
using UnityEngine;

namespace Ralvizo
{
    public class BaseStoneChangeView : MonoBehaviour
    {
        protected StoneChangeController controller => (StoneChangeController)SingletonGameObjectComponent<PageSwitcher>.Instance.currentPageController;
    }
}
