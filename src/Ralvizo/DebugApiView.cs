/*
 * One button in the API debug list. Initialize labels it with the enum name of its API type and
 * keeps the controller. A click reports that type back to the controller.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Ralvizo {
    /// <summary>
    /// Api Prefab に設定する Script
    /// </summary>
    public class DebugApiView : MonoBehaviour {
        public Text ButtonName;
        public DebugApiController.ApiType apiType;

        private DebugApiController DebugApiController;

        public void Initialize(DebugApiController controller, DebugApiController.ApiType type) {
            this.DebugApiController = controller;
            this.ButtonName.text = type.ToString();
            this.apiType = type;
        }

        public void OnClickChangeTarget() {
            // Initialize must have run before this, or DebugApiController is still null.
            DebugApiController.OnClickSelectedApi(this.apiType);
        }
    }
}
