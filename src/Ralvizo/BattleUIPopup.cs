/*
 * Coordinates the pause and retire popups behind one shared background and tracks whether any
 * popup is open. Each Open method sets isOpen and shows the background. An inner popup closed
 * without the main-only flag calls ClosePopup when its close animation ends, which clears isOpen
 * and hides the background. ClosePopupAll starts closing all three inner popups only while open,
 * and reports whether it did.
 */
using UnityEngine;

namespace Ralvizo
{
    public class BattleUIPopup : MonoBehaviour
    {
        [SerializeField] private BattleUIPopupInner popupStopTime;
        [SerializeField] private BattleUIPopupInner popupRetire;
        [SerializeField] private BattleUIPopupInner popupRetireMulti;
        [SerializeField] private GameObject objBg;

        private bool isOpen;

        public void OpenStopTime()
        {
            isOpen = true;
            objBg.SetActive(true);
            // In the stop-time flow, the retire popup's restart button closes only the retire
            // popup, so the background stays up. The comment text follows the current battle
            // format.
            BattleUIPoupRetire battleUIPoupRetire = popupRetire.GetComponent<BattleUIPoupRetire>();
            battleUIPoupRetire.SetUIRestartButtonOnClick(popupRetire.ClosePopupMainOnly);
            battleUIPoupRetire.SetUIComment(PhotonSingletonMonoBehaviour<BattleController>.Instance.Format);
            popupStopTime.OpenPopup();
            popupStopTime.GetComponent<BattleUIPopupTimeStop>().SetActiveClickFlag(false);
        }

        public void OpenRetireMulti()
        {
            isOpen = true;
            objBg.SetActive(true);
            BattleUIPoupRetire battleUIPoupRetire = popupRetire.GetComponent<BattleUIPoupRetire>();
            // In the multi flow, restart closes the retire popup fully, which also ends in
            // ClosePopup here and hides the background.
            battleUIPoupRetire.SetUIRestartButtonOnClick(popupRetire.ClosePopup);
            battleUIPoupRetire.SetUIComment(PhotonSingletonMonoBehaviour<BattleController>.Instance.Format);
            popupRetire.GetComponent<BattleUIPoupRetire>().SetActiveClickFlag(false);
            popupRetire.OpenPopup();
        }

        public void OpenRetire()
        {
            isOpen = true;
            objBg.SetActive(true);
            // Opens the retire popup without resetting its restart action, comment or click guard.
            popupRetire.OpenPopup();
        }

        public void ClosePopup()
        {
            isOpen = false;
            objBg.SetActive(false);
        }

        public bool ClosePopupAll()
        {
            if (isOpen)
            {
                // The background is not hidden here; it goes away when the inner popups finish
                // their close animations and call back into ClosePopup.
                isOpen = false;
                popupStopTime.ClosePopup();
                popupRetire.ClosePopup();
                popupRetireMulti.ClosePopup();
                return true;
            }

            return false;
        }

        public bool GetIsOpen()
        {
            return isOpen;
        }
    }
}
