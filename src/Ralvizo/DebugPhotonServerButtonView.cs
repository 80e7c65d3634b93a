/*
 * Button for one Photon server choice; its type, address and controller are set in the inspector.
 * Awake writes a label such as [Cloud] followed by the address. A click passes type and address to
 * DebugPhotonServerController, which stores them in static properties.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Ralvizo {
    /// <summary>
    /// プレハブ に設定する Script
    /// </summary>
    public class DebugPhotonServerButtonView : MonoBehaviour {
        /// <summary>
        /// Photon サーバー種別
        /// </summary>
        public enum PhotonServerType {
            /// <summary>
            /// None is the enum default, so the controller's static Type reads None until some
            /// button has been clicked.
            /// </summary>
            None,
            Cloud,
            MyServer,
        }

        [SerializeField]
        private PhotonServerType type;

        [SerializeField]
        private string serverAddress;

        [SerializeField]
        private DebugPhotonServerController photonServerController;

        [SerializeField]
        private Text ButtonText;

        private void Awake() {
            this.ButtonText.text = string.Format("[{0}] {1}", this.type, this.serverAddress);
        }

        /// <summary>
        /// クリック
        /// </summary>
        public void OnClick() {
            this.photonServerController.OnClickPhotonServer(this.type, this.serverAddress);
        }
    }
}
