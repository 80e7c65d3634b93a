/*
 * Keeps a played-once flag in PlayerPrefs under a fixed key; the flag reads true when the stored
 * int is non-zero and false when the key is absent.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Ralvizo
{
    public class ChatPopupNotificationNotes : MonoBehaviour
    {
        const string playerPrefName = "9d8fc9ad-cfaa-421f-90c5-3232b56fd6bc";
        public Toggle ToogleAllowNotification;

        public bool PlayedOnce
        {
            get { return PlayerPrefs.GetInt(playerPrefName, 0) != 0; }
            set { PlayerPrefs.SetInt(playerPrefName, 1); }
        }

        public void SetUI()
        {


        }
    }
}
