/*
 * Buttons of the solo pause popup. OnClickTimeStop pauses the battle, OnClickRestart resumes it
 * and closes this popup, and OnClcikRetire opens the retire popup. After restart or retire,
 * isClick blocks further presses until SetActiveClickFlag(false) is called. The retire popup's
 * restart button makes that call; BattleUIPopup.OpenStopTime calls it on the popup's
 * BattleUIPopupTimeStop component.
 */
using UnityEngine;

namespace Ralvizo
{
    public class BattleUIPopupTimeStop : MonoBehaviour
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

            // Resumes the battle before the close animation starts.
            PhotonSingletonMonoBehaviour<BattleController>.Instance.Pause(false);
            SetActiveClickFlag(true);
            popupThis.ClosePopup();
        }

        public void OnClickTimeStop()
        {
            PhotonSingletonMonoBehaviour<BattleController>.Instance.Pause(true);
        }

        public void OnClcikRetire()
        {
            if (isClick)
            {
                return;
            }

            // Clears the retire popup's click guard before it opens so its buttons respond.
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
