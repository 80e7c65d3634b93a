/*
 * Copies the DebugBattle log into a Text each frame while full debug is on.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Ralvizo
{
    public class DebugBattleLogView : MonoBehaviour
    {
        public Text TextArea;

        void Awake()
        {
            // Starts empty, so nothing is shown before the first update or while debug is off.
            this.TextArea.text = string.Empty;
        }

        void Update()
        {
            if (!BattleConfig.IsDebug)
            {
                return;
            }

            if (BattleConfig.IsLightDebugSettings)
            {
                return;
            }

            this.TextArea.text = DebugBattle.DisplayLog();
        }
    }
}
