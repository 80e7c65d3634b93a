/*
 * Buttons of the multiplayer pause popup. Restart only closes this popup and does not change pause
 * state, while retire opens the retire popup with its click guard cleared. Both set isClick, so
 * repeat presses are ignored until SetActiveClickFlag(false) is called, which the retire popup's
 * restart handler does.
 */
using UnityEngine;

namespace Ralvizo
{
    public class BattleUIPopupTimeStopMulti : MonoBehaviour
    {
        [SerializeField] private BattleUIPopupInner popupThis;
        [SerializeField] private BattleUIPopupInner popupRetire;
        private bool isClick;

        public void OnClickRestart()
        {
            if (isClick)
            {
                return;
            }

            SetActiveClickFlag(true);
            popupThis.ClosePopup();
        }


        public void OnClickRetire()
        {
            if (isClick)
            {
                return;
            }

            popupRetire.GetComponent<BattleUIPoupRetire>().SetActiveClickFlag(false);
            popupRetire.OpenPopup();
            SetActiveClickFlag(true);
        }

        public void SetActiveClickFlag(bool isActive)
        {
            isClick = isActive;
        }
    }
}
