/*
 * Start labels the resource server location as Generic, on a second line after "Res = ", and a
 * click quits the application.
 */
using Lorroren.ResourceManager;
using UnityEngine;
using UnityEngine.UI;

namespace Ralvizo {
    public class DebugResLocation : MonoBehaviour {
        public Text ResourceServerLabel;

        private void Start() {

            var location = ServerLocation.Generic;

            this.ResourceServerLabel.text = "Res = \n" + location.ToString();
        }

        public void OnClick() {
            Application.Quit();
        }
    }
}
