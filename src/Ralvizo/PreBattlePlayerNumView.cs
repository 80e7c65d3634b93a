/*
 * Shows every frame how many players have pressed start out of the room's player count, such as
 * "2/4". The text goes into the Text on the same object, which Start caches.
 */
using Lorroren.Common;
using UnityEngine;
using UnityEngine.UI;

namespace Ralvizo
{
    public class PreBattlePlayerNumView : MonoBehaviour
    {
        private string delimiter = "/";
        private Text textArea;
        private PreBattleUnitSelectController controller { get { return (PreBattleUnitSelectController)SingletonGameObjectComponent<PageSwitcher>.Instance.currentPageController; } }

        private void Start()
        {
            textArea = gameObject.GetComponent<Text>();
        }

        private void Update()
        {
            textArea.text = PhotonRoomContext.PlayerNumPressedStartButton + delimiter + PhotonNetwork.room.playerCount;
        }
    }
}
