/*
 * Networked side of the tornado trap. EnterTrap rejects dead, durable, warping, skilling,
 * already-caught and CPU-resistant players, then sends a buffered RPC so every client runs
 * setFallTrap. setFallTrap turns confusion on, waits for a duration adjusted by trap durability
 * and turns it off again. SetFallTrap switches the tornado effect, reversed controls, the local
 * confusion UI and sound, and the Tornado trap state together. A separate RPC pair sets and clears
 * the isTornading flag that StageTrapTornado checks.
 */
using UnityEngine;
using System.Collections;

namespace Ralvizo
{
    public class StageTrapTornadoCommon : PhotonSingletonMonoBehaviour<StageTrapTornadoCommon>
    {
        public void EnterTrap(PlayerModel player, int seconds, bool isSkill = false)
        {
            // 生きてない
            if (!player.IsAlive)
            {
                return;
            }

            // When the trap comes from a skill, the durability check is skipped here, but the
            // durability-adjusted time in setFallTrap still applies.
            if (!isSkill)
            {
                // 耐久できるなら発動しない
                if (this.durability(player))
                {
                    return;
                }
            }

            // コロコロ状態        
            if (player.UnitModel.Unit.isWarping)
            {
                return;
            }

            // スキル発動中
            if (player.UnitModel.Unit.isSkilling)
            {
                return;
            }

            // すでに設置効果を発揮している
            if (player.UnitModel.StateByTrap.Check(BattleTrapType.Tornado))
            {
                return;
            }

            // CPUの最強アイテム耐性
            if (PhotonSingletonMonoBehaviour<StageAllTrapController>.Instance.IsCpuDurability(player, isSkill))
            {
                // The CPU resistance case shows the invalid effect before leaving.
                PhotonSingletonMonoBehaviour<StageAllTrapController>.Instance.ViewEffectTrapInvalid(player);
                return;
            }

            // The local player's input and orbit display are cut at once, before the RPC arrives.
            if (player.Myself)
            {
                player.UnitModel.Unit.springInput.SetActiveInput(false);
                player.UnitModel.Unit.springInput.isTouching = false;
                RalvizoSingletonMonoBehaviour<BattleUIMainCanvas>.Instance.SetActiveUnitOrbit(false);
            }

            // AllBuffered also replays the RPC to clients that join later, which then run the full
            // confusion timer from their join time.
            this.photonView.RPC(
                "SetFallTornadoTrapSync", 
                PhotonTargets.AllBuffered,
                new object[] { player.UserId, seconds , isSkill});
        }

        /// <summary>
        /// Returns true when the player resists. The trap-ability case also shows the invalid
        /// effect; invincibility returns true without any effect.
        /// </summary>
        public bool durability(PlayerModel player)
        {
            // 耐久できる
            if (player.UnitModel.UnitAbility.TrapDurability.CanInvalidation(BattleTrapType.Tornado))
            {
                PhotonSingletonMonoBehaviour<StageAllTrapController>.Instance.ViewEffectTrapInvalid(player);
                return true;
            }

            // 無適状態の時は、処理なし
            if (player.UnitModel.Unit.isInvicible)
            {
                return true;
            }

            return false;
        }

        [PunRPC]
        public void SetFallTornadoTrapSync(int userId, int seconds, bool isSkill)
        {
            // Each client resolves the player from its own user id.
            PlayerModel player = PhotonSingletonMonoBehaviour<PlayerController>.Instance.GetPlayerByUserId(userId);

            StartCoroutine(this.setFallTrap(player, seconds, isSkill));
        }
        private IEnumerator setFallTrap(
            PlayerModel player, 
            int originalSeconds,
            bool isSkill)
        {
            // 音再生
            SoundManager.Instance.Play(Sound.Battle.Se_Trap_Tornado);
            
            this.SetFallTrap(player, true);

            // スキル耐性を伴わせたトラップ設置時間
            int seconds = player.UnitModel.UnitAbility.TrapDurability.GetTrapSeconds( BattleTrapType.Tornado, originalSeconds, isSkill);
            yield return new WaitForSeconds(seconds);

            this.SetFallTrap(player, false);
        }

        /// <summary>
        /// Called with true to start and false to end confusion, so every change below is reversed
        /// on the second call.
        /// </summary>
        public void SetFallTrap(PlayerModel player, bool isActive)
        {
            // 床に引っかかった状態
            player.UnitModel.Unit.colliderBlock.SetActiveAbnormalEffTornado(isActive);

            // 操作桁方向反転
            player.UnitModel.Unit.springInput.SetReverseArrow(isActive);

            // UI
            if (player.Myself)
            {
                RalvizoSingletonMonoBehaviour<BattleUIMainCanvas>.Instance.SetAbnormalConfusion(isActive);

                if (isActive)
                {
                    SoundManager.Instance.Play(Sound.Battle.Se_Unit_Confuse);
                }
                else
                {
                    SoundManager.Instance.Stop(Sound.Battle.Se_Unit_Confuse);
                }
            }

            // トラップ状態ステートを変更
            player.UnitModel.StateByTrap.ChangeState(BattleTrapType.Tornado, isActive);
        }

        public void EnterTrapStatusChange(int userId)
        {
            this.photonView.RPC(
                "RPCEnterTrapStatusChange", 
                PhotonTargets.AllBuffered, 
                new object[] { userId });
        }

        [PunRPC]
        public void RPCEnterTrapStatusChange(int userId)
        {
            var player = PhotonSingletonMonoBehaviour<PlayerController>.Instance.GetPlayerByUserId(userId);
            player.UnitModel.Unit.isTornading = true;
            // RPCEnterTrapStatusReverse clears only the flag; the layer set here is left in place
            // by that RPC.
            player.UnitModel.Unit.SetGameObjectLayer(LayerName.RECEIVE_ATTACK_UNIT);
        }

        public void EnterTrapStatusReverse(int userId)
        {
            this.photonView.RPC(
                "RPCEnterTrapStatusReverse", 
                PhotonTargets.AllBuffered, 
                new object[] { userId });
        }

        [PunRPC]
        public void RPCEnterTrapStatusReverse(int userId)
        {
            var player = PhotonSingletonMonoBehaviour<PlayerController>.Instance.GetPlayerByUserId(userId);
            player.UnitModel.Unit.isTornading = false;
        }
    }
}
