/*
 * Displays the current Photon room name in the Text on this object. Start clears the text and
 * Update rewrites it every frame.
 */
using UnityEngine;
using UnityEngine.UI;
using Lorroren.Common;

namespace Ralvizo
{
    public class PreBattleRoomNameView : MonoBehaviour
    {
        private Text textArea;
        private PreBattleUnitSelectController controller { get { return (PreBattleUnitSelectController)SingletonGameObjectComponent<PageSwitcher>.Instance.currentPageController; } }

        private void Start()
        {
            textArea = gameObject.GetComponent<Text>();
            textArea.text = string.Empty;
        }

        private void Update()
        {
            textArea.text = PhotonNetwork.room.name;
        }
    }
}
