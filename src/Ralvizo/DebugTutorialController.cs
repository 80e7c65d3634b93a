/*
 * Resets the tutorial: it clears the local TutorialFinished flag and asks the server's debug
 * endpoint to reset it too. On success it shows 完了 on the label for one second.
 */
using Lorroren.Login;
using System.Collections;
using UnityEngine;

namespace Ralvizo {
    public class DebugTutorialController : MonoBehaviour {
        public UnityEngine.UI.Text text;

        public void OnTutorialReset() {
            PlayerPrefs.DeleteKey("TutorialFinished");

            AppMsgPackDataApi.Post<EmptyRes>("/api/tutorial/debug_reset_tutorial",
            (_) => {
                StartCoroutine(this.changeText());
            },
            null, AppErrorHandler.ErrorPopupMode.Auto, false);
        }

        private IEnumerator changeText() {
            // The current text is kept so it can be put back after the one-second pause.
            string originText = text.text;
            text.text = "完了";
            yield return new WaitForSeconds(1f);
            text.text = originText;
        }
    }
}
