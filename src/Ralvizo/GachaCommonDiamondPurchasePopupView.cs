/*
 * Button handler that switches to the diamond purchase page with a full-screen loading effect and
 * no page parameters.
 */
using UnityEngine;
using Lorroren.Localize;
using Lorroren.Common;

namespace Ralvizo
{
    public class GachaCommonDiamondPurchasePopupView : MonoBehaviour
    {
        public void OnClickPurchasePageSwitch()
        {
            SingletonGameObjectComponent<PageSwitcher>.Instance.SwitchPage(CommonConst.GENERAL_PAGE_PATH + "DiamondBuyScene", "PurchasePage", null, LoadingWindow.LoadEffectType.FullScreenLoading);
        }
    }
}
