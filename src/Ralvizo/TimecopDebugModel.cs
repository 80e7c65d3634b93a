/*
 * One toggle per TimeCopType, kept in step with the static DebugStatusController.type. Start turns
 * the toggle on only if its type is the stored one. Switching it on stores its type, and switching
 * it off resets the stored value to None.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Ralvizo {
    /// <summary>
    /// タイムコップ種別のトグル
    /// </summary>
    public class TimecopDebugModel : MonoBehaviour {
        // トグルのタイプ
        public TimeCopType type;

        void Start() {
            Toggle toggle = this.gameObject.GetComponent<Toggle>();
            if (DebugStatusController.type == this.type) {
                toggle.isOn = true;
            } else {
                toggle.isOn = false;
            }
        }

        public void OnValueChanged(Toggle toggle) {
            if (toggle.isOn) {
                DebugStatusController.type = this.type;
            } else {
                DebugStatusController.type = TimeCopType.None;
            }
        }
    }
}
