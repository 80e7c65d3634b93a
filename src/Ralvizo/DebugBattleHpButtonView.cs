/*
 * Handles one HP debug button: it resolves the target player, picks the HP value for the button's
 * ChangeHpType and passes both, along with the local player, to
 * DebugBattleController.OnClickChangeHpButton.
 */
using UnityEngine;

namespace Ralvizo
{
    public class DebugBattleHpButtonView : MonoBehaviour
    {
        public ChangeHpType type;

        /// <summary>
        /// Set through SetPlayer; OnClick does nothing until it is set, even for Myself types that
        /// ignore it.
        /// </summary>
        PlayerModel player;

        public void SetPlayer (PlayerModel player)
        {
            this.player = player;
        }

        public void OnClick ()
        {
            if (this.player == null) {
                return;
            }

            if (type == ChangeHpType.None) {
                return;
            }

            PlayerModel targetPlayer;

            // Myself types and DeathMyself act on the local player; all other types use the player
            // given to SetPlayer.
            switch (type) {
            case ChangeHpType.Myself0:
            case ChangeHpType.Myself1:
            case ChangeHpType.MyselfFull:
            case ChangeHpType.DeathMyself:
                targetPlayer = PlayerController.Instance.MyPlayer;
                break;
            default:
                targetPlayer = player;
                break;
            }

            var myPlayer = PlayerController.Instance.MyPlayer;

            // Stays 0 for the 0 types and DeathMyself. For example, MyTeamFull with a selected
            // player whose MaxHp is 500 sends 500, which ChangeHp applies to every member of the
            // caller's team.
            int hp = 0;

            switch (type) {
            case ChangeHpType.Myself1:
            case ChangeHpType.Target1:
            case ChangeHpType.MyTeam1:
            case ChangeHpType.Opponent1:
            case ChangeHpType.Enemy1:
                hp = 1;
                break;
            case ChangeHpType.MyselfFull:
            case ChangeHpType.TargetFull:
            case ChangeHpType.MyTeamFull:
            case ChangeHpType.OpponentFull:
            case ChangeHpType.EnemyFull:
                hp = targetPlayer.UnitModel.UnitParam.MaxHp;
                break;
            }

            DebugBattleController.Instance.OnClickChangeHpButton (type, targetPlayer, myPlayer, hp);
        }
    }
}
