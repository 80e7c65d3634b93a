/*
 * Gives player-info views the current page controller, read from the PageSwitcher singleton on
 * each access and cast to PlayerInfoController.
 */
using UnityEngine;
using Lorroren.Common;

namespace Ralvizo
{
    public class BasePlayerInfoView : MonoBehaviour
    {
        protected PlayerInfoController controller
        {
            get
            {
                return (PlayerInfoController)SingletonGameObjectComponent<PageSwitcher>.Instance.currentPageController;
            }
        }

    }
}
