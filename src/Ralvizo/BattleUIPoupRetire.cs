/*
 * Retire confirmation popup. OnClickRetire plays the decide sound and calls
 * BattleController.Retire. OnClickRestart clears the click guards of both pause popups. The
 * restart button's close behaviour is injected by BattleUIPopup through SetUIRestartButtonOnClick.
 * Each handler here runs once, then waits until SetActiveClickFlag(false) is called again.
 */
using Lorroren.Common;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Ralvizo
{
    public class BattleUIPoupRetire : MonoBehaviour
    {
        [SerializeField] private BattleUIPopupInner popupThis;
        [SerializeField] private BattleUIPopupInner popupStop;
        [SerializeField] private BattleUIPopupInner popupMulti;

        [SerializeField] private Button buttonReStart;

        [SerializeField] private Text textComment;

        private bool isClick;

        public void OnClickRetire()
        {
            if (isClick)
            {
                return;
            }

            SingletonMonoBehaviour<SoundManager>.Instance.Play(Sound.Main.Se_Ui_Decide);

            // The guard is set before Retire, so further taps are ignored from then on.
            SetActiveClickFlag(true);
            PhotonSingletonMonoBehaviour<BattleController>.Instance.Retire();
        }

        public void OnClickRestart()
        {
            if (isClick)
            {
                return;
            }

            SetActiveClickFlag(true);

            // Both pause popups get their guards cleared whichever one led here, so either can be
            // used again.
            popupStop.GetComponent<BattleUIPopupTimeStop>().SetActiveClickFlag(false);
            popupMulti.GetComponent<BattleUIPopupTimeStopMulti>().SetActiveClickFlag(false);
        }

        public void SetUIRestartButtonOnClick(UnityAction action)
        {
            // Old listeners are removed so only the latest injected close action runs on the
            // restart button.
            buttonReStart.onClick.RemoveAllListeners();
            buttonReStart.onClick.AddListener(action);
        }

        public void SetUIComment(BattleFormat format)
        {
            // Free and Colosseum share the multi body text. A format not listed leaves the
            // previous text unchanged.
            switch (format)
            {
                case BattleFormat.Free:
                case BattleFormat.Colosseum:
                    textComment.text = BattleLogic.GetMultiRetirePopupBody();
                    break;
                case BattleFormat.Private:
                    textComment.text = BattleLogic.GetPrivateRetirePopupBody();
                    break;
                case BattleFormat.Solo:
                    textComment.text = BattleLogic.GetSoloRetirePopupBody();
                    break;
            }
        }

        public void SetActiveClickFlag(bool isActive)
        {
            isClick = isActive;
        }
    }
}
