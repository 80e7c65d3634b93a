/*
 * Slows a player for a time by lowering the unit's jump value. EnterTrap runs on the calling
 * client and stops early if the player is dead, protected, warping, using a skill, already slowed,
 * or blocked by IsCpuDurability. Otherwise it sends a buffered RPC to all clients, and each client
 * runs setFallTrap. setFallTrap plays the sound, applies the slow, waits the adjusted seconds, and
 * releases it. SetFallTrap switches the effect, the jump parameter, and the local UI, and it
 * changes the Slow state last.
 */
using System.Collections;
using UnityEngine;

namespace Ralvizo
{
    //==============================================================================
    /// <summary>
    /// トラップ(スロウバナナ)処理
    /// </summary>
    //==============================================================================
    public class StageTrapSlowCommon : PhotonSingletonMonoBehaviour<StageTrapSlowCommon>
    {
        //‐----------------------------------------------------------------------------
        /// <summary>スロウ判定</summary>
        public void EnterTrap(PlayerModel player, int seconds, int cutRate, bool isSkill = false)
        {
            // 死んだら無視
            if (!player.IsAlive) { return; }

            //耐久
            if (!isSkill && durability(player))
            {
                // Skill-caused slows skip this check entirely.
                return;
            }

            //ワープ中の判定
            if (player.UnitModel.Unit.isWarping) { return; }

            //スキル中の判定
            if (player.UnitModel.Unit.isSkilling) { return; }

            //状態異常にかかっていないか判定
            if (player.UnitModel.StateByTrap.Check(BattleTrapType.Slow)) { return; }

            // ステータス異常が入れ替わったので無効
            if (PhotonSingletonMonoBehaviour<StageAllTrapController>.Instance.IsCpuDurability(player,isSkill))
            {
                // The invalid effect is shown and no RPC is sent.
                PhotonSingletonMonoBehaviour<StageAllTrapController>.Instance.ViewEffectTrapInvalid(player);
                return;
            }

            //スロウ状態(ユニットの移動が遅くなる)に移行
            this.photonView.RPC("SetFallSlowTrapSync", PhotonTargets.AllBuffered, player.UserId, seconds, cutRate, isSkill);
        }

        /// <summary>
        /// Returns true when the ability negates Slow, which also shows the invalid effect, or when
        /// the unit is invincible, which shows nothing.
        /// </summary>
        private bool durability(PlayerModel player)
        {
            //耐久
            if (player.UnitModel.UnitAbility.TrapDurability.CanInvalidation(BattleTrapType.Slow))
            {
                PhotonSingletonMonoBehaviour<StageAllTrapController>.Instance.ViewEffectTrapInvalid(player);
                // The effect has already been shown at this point.
                return true;
            }

            if (player.UnitModel.Unit.isInvicible)
            {
                // Invincibility blocks the slow silently.
                return true;
            }

            // Returned only when the unit has no protection.
            return false;
        }

        /// <summary>味方をスロウしたことを同期する</summary>
        [PunRPC]
        public void SetFallSlowTrapSync(int userId, int seconds, int cutRate, bool isSkill)
        {
            // Runs on every client, and on later joiners because the RPC is buffered.
            PlayerModel player = PhotonSingletonMonoBehaviour<PlayerController>.Instance.GetPlayerByUserId(userId);

            // Each client times the slow on its own coroutine.
            StartCoroutine(setFallTrap(player, seconds, cutRate, isSkill));
        }

        /// <summary>スロウトラップ発動</summary>
        private IEnumerator setFallTrap(PlayerModel player, int originalSeconds, int cutRate, bool isSkill)
        {
            // The sound plays on every client that receives the RPC.
            Lorroren.Common.SingletonMonoBehaviour<SoundManager>.Instance.Play(Sound.Battle.Se_Trap_Slow);

            // The slow is applied before the duration is computed.
            SetFallTrap(player, true, cutRate);

            //トラップ耐久系のスキル効果を受け取る
            int seconds = player.UnitModel.UnitAbility.TrapDurability.GetTrapSeconds(BattleTrapType.Slow, originalSeconds, isSkill);

            //指定した秒数待機
            yield return new WaitForSeconds(seconds);

            //指定した秒数後にスロウ状態(ユニットの移動が遅くなる)を解除する
            SetFallTrap(player, false, cutRate);
        }

        /// <summary>
        /// Applying lowers the jump value; releasing clears the unit parameter overrides. The state
        /// is changed last.
        /// </summary>
        public void SetFallTrap(PlayerModel player, bool isActive, int downJumpRate)
        {
            //状態異常エフェクトの切替え
            player.UnitModel.Unit.colliderBlock.SetActiveAbnormalEffSlow(isActive);

            // Only the apply branch computes a new jump value.
            if (isActive)
            {
                // The slowed jump value comes from GetTrapSlowJump, which takes only the player.
                int jump = BattleCalcLogic.GetTrapSlowJump(player);
                // The jump parameter is overridden on this client's copy of the unit.
                player.UnitModel.SetParamJump(jump);
            }
            else
            {
                // Releasing clears the unit parameter overrides.
                player.UnitModel.ClearUnitParam();
            }

            //自分のブロックの状態異常UIに変更
            if (player.Myself)
            {
                // For the local player's block, the slow is shown through the gravity indicator.
                RalvizoSingletonMonoBehaviour<BattleUIMainCanvas>.Instance.SetAbnormalGravity(isActive);
            }

            //状態異常の切替え
            player.UnitModel.StateByTrap.ChangeState(BattleTrapType.Slow, isActive);
        }
    }
}
