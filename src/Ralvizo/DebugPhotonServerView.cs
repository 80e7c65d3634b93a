/*
 * Shows the Photon server picked with the debug buttons, reading DebugPhotonServerController's
 * static state again every frame.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Ralvizo {
    /// <summary>
    /// 自身のドメインを表示
    /// </summary>
    public class DebugPhotonServerView : MonoBehaviour {
        public Text DomainText;

        private void Update() {
            // None clears the label, Cloud shows the word Cloud, and MyServer shows the stored
            // address; any other value leaves the text as it was.
            switch (DebugPhotonServerController.Type) {
                case DebugPhotonServerButtonView.PhotonServerType.None:
                    this.DomainText.text = string.Empty;
                    break;
                case DebugPhotonServerButtonView.PhotonServerType.Cloud:
                    this.DomainText.text = DebugPhotonServerButtonView.PhotonServerType.Cloud.ToString();
                    break;
                case DebugPhotonServerButtonView.PhotonServerType.MyServer:
                    this.DomainText.text = DebugPhotonServerController.ServerAddress;
                    break;
            }
        }
    }
}
