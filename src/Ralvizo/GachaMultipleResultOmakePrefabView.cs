/*
 * Forwards the present box button to the result controller's SwitchPresentBoxPage.
 */
using Lorroren.Common;
using UnityEngine;

namespace Ralvizo
{
    public class GachaMultipleResultOmakePrefabView : BaseGachaView
    {
        
        public void SwitchPresentBoxPage()
        {
            gachaMultipleResultController.SwitchPresentBoxPage();
        }
    }
}
