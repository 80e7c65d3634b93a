/*
 * One unit list entry. It holds the unit's master and unique ids, can show an icon sprite and
 * toggle its check mark, and on click passes itself to the current unit-select page controller,
 * which reads those ids.
 */
using UnityEngine;
using UnityEngine.UI;
using Lorroren.Common;


namespace Ralvizo {
    public class PreBattleUnitSelectListPrefab : MonoBehaviour {

        public Image imageUnitIcon;
        public GameObject objCheckIcon;
        public int UnitMstId;
        public int UnitUniqueId;

        private PreBattleUnitSelectController controller
        {
            get { return (PreBattleUnitSelectController)Lorroren.Common.SingletonGameObjectComponent<PageSwitcher>.Instance.currentPageController; }
        }

        public void SetUIUnitIcon(Sprite spriteIcon)
        {
            imageUnitIcon.sprite = spriteIcon;
        }


        public void SetActiveCheck(bool isActive)
        {
            objCheckIcon.SetActive(isActive);
        }


        public void OnClick()
        {
            // The controller ignores this when the player has pressed start or has no area yet.
            controller.OnClickUnitSelect( this );
        }
        
    }
}
