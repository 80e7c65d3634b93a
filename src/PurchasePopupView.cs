/*
 * Button handler that switches to the purchase page of the diamond buy scene, using the
 * full-screen loading effect.
 */
using UnityEngine;
using UnityEngine.UI;

using Ralvizo;
using Lorroren.Common;

public class PurchasePopupView : MonoBehaviour 
{
    public void OnClickPurchasePageSwitch()
	{
        SingletonGameObjectComponent<PageSwitcher>.Instance.SwitchPage( CommonConst.GENERAL_PAGE_PATH + "DiamondBuyScene", "PurchasePage", null, LoadingWindow.LoadEffectType.FullScreenLoading);
    }
}
