/*
 * Stores the battle format and rule that one room-creation toggle stands for, which the popup
 * reads in its toggle callbacks, and wraps the isOn value of the Toggle on the same object.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Ralvizo
{
    public class GuildChatBattleRoomCreateToggleModel : MonoBehaviour
    {
        public BattleFormat BattleFormat;
        public BattleRuleType BattleRuleType;

        public bool IsOn
        {
            get
            {
                return GetComponent<Toggle>().isOn;
            }
            set
            {
                GetComponent<Toggle>().isOn = value;
            }
        }
    }
}
