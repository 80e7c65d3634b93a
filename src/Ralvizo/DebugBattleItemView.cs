/*
 * Debug panel that shows, each frame, the local player's held item and the item and trap status
 * texts; it is skipped when debug is off or light debug settings are on.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Ralvizo
{
    /// <summary>
    /// デバッグ用アイテム表示ビュー.
    /// </summary>
    public class DebugBattleItemView : MonoBehaviour
    {
        PlayerModel player;

        public Text HeldItemText;
        string prefixItem;

        public Text StatusByItemText;
        StateByItemModel stateByItem;

        public Text StatusByTrapText;
        StateByTrapModel stateByTrap;

        public void Initialize()
        {
            this.player = PlayerController.Instance.MyPlayer;

            // The Text's starting content becomes a fixed prefix, so Initialize must run before
            // Update rewrites that text.
            this.prefixItem = HeldItemText.text;
        }

        void Update()
        {
            if (!BattleConfig.IsDebug)
            {
                return;
            }

            if(BattleConfig.IsLightDebugSettings)
            {
                return;
            }

            HeldItemText.text = this.prefixItem + player.Item.HeldItem;

            // The state models are cached lazily: the first frame that finds either one missing
            // only fetches them, so the status texts start updating one frame later.
            if(stateByItem == null || stateByTrap == null)
            {
                this.stateByItem = player.UnitModel.StateByItem;
                this.stateByTrap = player.UnitModel.StateByTrap;
                return;
            }

            this.StatusByItemText.text = "[アイテム] " +  DebugBattlePlayerView.GetPlayerItemText(this.stateByItem);
            this.StatusByTrapText.text = "[状態] " +  DebugBattlePlayerView.GetPlayerStatusText(this.stateByTrap);
        }
    }
}
