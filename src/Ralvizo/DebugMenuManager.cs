/*
 * Controls the debug menu button and the block of sub-buttons it opens. Start labels the button
 * Production, a click flips the block's active state, and the show and hide methods set either
 * object directly.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Ralvizo {
    public class DebugMenuManager : MonoBehaviour {
        public Text MenuButtonText;
        public GameObject MenuButton;
        public GameObject ButtonBlock;

        void Start() {
            this.MenuButtonText.text = "Production";
        }

        public void OnClickMenuButton() {
            // activeSelf is the object's own flag, so the toggle flips correctly even while a
            // parent is inactive.
            var buttonBlockActive = this.ButtonBlock.activeSelf;

            this.ButtonBlock.SetActive(!buttonBlockActive);
        }

        public void ShowMenuButton() {
            this.MenuButton.SetActive(true);
        }

        public void HideMenuButton() {
            this.MenuButton.SetActive(false);
        }

        public void ShowSubMenuButton() {
            this.ButtonBlock.SetActive(true);
        }

        public void HideSubMenuButton() {
            this.ButtonBlock.SetActive(false);
        }
    }
}
