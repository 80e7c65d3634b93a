/*
 * Gives option views the current page controller, read from the PageSwitcher singleton on each
 * access and cast to OptionPageController.
 */
using UnityEngine;
using Lorroren.Common;

namespace Ralvizo
{
    public class BaseOptionView : MonoBehaviour
    {
        protected OptionPageController controller
        {
            get
            {
                return (OptionPageController)SingletonGameObjectComponent<PageSwitcher>.Instance.currentPageController;
            }
        }
    }
}
