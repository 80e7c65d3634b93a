/*
 * Debug window for guide steps: it opens and closes the window, switches guide steps on or off,
 * and sets the user's step id. The on/off choice is saved in PlayerPrefs under
 * DebugGuideStepStatus and sent to GuideStepService. Start restores the button highlight from that
 * key, and treats a missing key as on.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Ralvizo {
    public class DebugGuideStepController : MonoBehaviour {
        public GameObject GuideStepDebugWindow;
        public GameObject UpdateStepIdGroup;
        public InputField StepIdInputField;
        public Text OnButtonText;
        public Text OffButtonText;

        void Start() {
            int savedStatus = PlayerPrefs.GetInt("DebugGuideStepStatus", GuideStepConst.GUIDE_STEP_STATUS_ON);
            // turnOffView(true) means the on state: the step id group is shown and the On label
            // turns blue.
            this.turnOffView(savedStatus == GuideStepConst.GUIDE_STEP_STATUS_ON ? true : false);
        }

        public void OnGuideButtonClicked() {
            GuideStepDebugWindow.SetActive(true);
        }

        public void OnGuideStepOnButtonClicked() {
            this.turnOffView();
            this.updateStatus();
        }

        public void OnGuideStepOffButtonClicked() {
            this.turnOffView(false);
            this.updateStatus(GuideStepConst.GUIDE_STEP_STATUS_OFF);
        }

        public void OnUpdateGuideStepIdButtonClecked() {
            // int.Parse needs a whole number in the field; empty or non-numeric text throws
            // FormatException.
            GuideStepService.setUserGuideStepData(int.Parse(StepIdInputField.text), null);
        }

        public void OnCloseButtonClicked() {
            GuideStepDebugWindow.SetActive(false);
        }

        private void turnOffView(bool isEnabled = true) {
            UpdateStepIdGroup.SetActive(isEnabled);
            if (isEnabled) {
                this.OnButtonText.color = Color.blue;
                this.OffButtonText.color = Color.black;
            }
            else {
                this.OnButtonText.color = Color.black;
                this.OffButtonText.color = Color.blue;
            }
        }

        private void updateStatus(int status = GuideStepConst.GUIDE_STEP_STATUS_ON) {
            // The value is saved locally so that the next Start restores the same highlight.
            PlayerPrefs.SetInt("DebugGuideStepStatus", status);
            GuideStepService.updateGuideStepStatus(status);
        }
    }
}
