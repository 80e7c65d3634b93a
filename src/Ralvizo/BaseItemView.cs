/*
 * View component whose controller property casts the PageSwitcher's current page controller to
 * ItemController on every read.
 */
using UnityEngine;
using Lorroren.Common;

namespace Ralvizo {
    public class BaseItemView : MonoBehaviour
    {

        protected ItemController controller
        {
            get
            {
                return (ItemController)SingletonGameObjectComponent<PageSwitcher>.Instance.currentPageController;
            }
        }
            
    }
}
