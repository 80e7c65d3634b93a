/*
 * Applies the ice freeze to a player across the network. EnterTrap runs on the calling client and
 * stops early if the player is dead, protected, using a skill, warping, already frozen, or blocked
 * by IsCpuDurability. Otherwise it sends a buffered RPC to all clients, and each client runs
 * setFallTrap. setFallTrap plays the sound, freezes the unit, waits the ability-adjusted number of
 * seconds, and releases the unit only if the Ice state is still set. SetFallTrap applies or
 * removes the visible effect, the owner's input lock, and the local UI, and it changes the Ice
 * state last.
 */
using UnityEngine;
using System.Collections;

namespace Ralvizo
{
    //==============================================================================
    /// <summary>
    /// トラップ(氷結)処理
    /// </summary>
    //==============================================================================
    public class StageTrapIceCommon : PhotonSingletonMonoBehaviour<StageTrapIceCommon>
    {
        //------------------------------------------------------------------------------
        /// <summary>ユニット移動不可状態の判定</summary>
        public void EnterTrap(PlayerModel player, int seconds, bool isSkill = false)
        {
            // 死んだら無視
            if (!player.IsAlive) { return; }

            //耐久
            if (!isSkill && durability(player))
            {
                // isSkill skips this check, so skill-caused freezes ignore trap durability and
                // invincibility.
                return;
            }

            //スキル中の判定
            if (player.UnitModel.Unit.isSkilling) { return; }

            //ワープ中の判定
            if (player.UnitModel.Unit.isWarping) { return; }

            //状態異常にかかっていないか判定
            if (player.UnitModel.StateByTrap.Check(BattleTrapType.Ice)) { return; }

            // ステータス異常が入れ替わったので無効
            if (PhotonSingletonMonoBehaviour<StageAllTrapController>.Instance.IsCpuDurability(player,isSkill))
            {
                // The invalid effect is shown and no RPC is sent, so no client changes state.
                PhotonSingletonMonoBehaviour<StageAllTrapController>.Instance.ViewEffectTrapInvalid(player);
                return;
            }

            //氷結状態(ユニットが操作できなくなる)に移行
            this.photonView.RPC("SetFallIceTrapSync", PhotonTargets.AllBuffered, player.UserId, seconds, isSkill);
        }

        /// <summary>
        /// Public because StageTrapIce also calls it before deciding to end the view. It returns
        /// true when the unit's ability negates Ice, which also shows the invalid effect, or when
        /// the unit is invincible, which shows nothing.
        /// </summary>
        public bool durability(PlayerModel player)
        {
            //耐久
            if (player.UnitModel.UnitAbility.TrapDurability.CanInvalidation(BattleTrapType.Ice))
            {
                PhotonSingletonMonoBehaviour<StageAllTrapController>.Instance.ViewEffectTrapInvalid(player);
                return true ;
            }

            // Invincibility blocks the freeze without the invalid effect.
            if(player.UnitModel.Unit.isInvicible)
            {
                return true;
            }

            // Reached only when neither the ability nor invincibility protects the unit.
            return false;
        }

        /// <summary>味方を氷結したことを同期する</summary>
        [PunRPC]
        public void SetFallIceTrapSync(int userId, int seconds, bool isSkill)
        {
            // Runs on every client, and on later joiners because the RPC is buffered. The player
            // is resolved from the userId sent by EnterTrap.
            PlayerModel player = PhotonSingletonMonoBehaviour<PlayerController>.Instance.GetPlayerByUserId(userId);

            // The coroutine belongs to this singleton, so the release timing runs on each client
            // independently.
            StartCoroutine(setFallTrap(player, seconds, isSkill));
        }

        /// <summary>氷結トラップ発動</summary>
        private IEnumerator setFallTrap(PlayerModel player, int originalSeconds, bool isSkill)
        {
            // The sound plays on every client that receives the RPC.
            Lorroren.Common.SingletonMonoBehaviour<SoundManager>.Instance.Play(Sound.Battle.Se_Trap_Ice);

            // The freeze is applied before the duration is computed, so the state is set from the
            // first frame.
            SetFallTrap(player, true);

            // The base seconds from StageTrapEntity are adjusted by the unit's trap durability
            // ability; isSkill is passed on so skill freezes can be timed differently.
            int seconds = player.UnitModel.UnitAbility.TrapDurability.GetTrapSeconds(BattleTrapType.Ice, originalSeconds, isSkill);

            //指定した秒数待機
            yield return new WaitForSeconds(seconds);

            //1フレーム目で解除が走った場合は元に戻さない(本来ありえない)
            if (player.UnitModel.StateByTrap.Check(BattleTrapType.Ice))
            {
                //指定した秒数後に氷結状態を解除する
                SetFallTrap(player, false);
            }
        }

        /// <summary>氷結状態を切り替える</summary>
        public void SetFallTrap(PlayerModel player, bool isActive)
        {
            //状態異常エフェクトの切替え
            player.UnitModel.Unit.colliderBlock.SetActiveAbnormalEffIce(isActive);

            //自分
            if (player.UnitModel.PhotonView.isMine)
            {

                // Input changes are made only on the client that owns the unit, because only that
                // client drives its movement.
                if (isActive)
                {
                    //入力の操作解除(入力無しに変更)
                    player.UnitModel.Unit.springInput.isIce = true;
                    // Clearing touch and both direction vectors drops any drag or jump aim already
                    // in progress when the freeze starts.
                    player.UnitModel.Unit.springInput.isTouching = false;
                    player.UnitModel.Unit.springInput.v2InputDirectionJump = Vector2.zero;
                    // With both vectors at zero, a release later starts from no input rather than
                    // a stale direction.
                    player.UnitModel.Unit.springInput.v2InputDirection = Vector2.zero;
                    //攻撃入力状態を解除
                    player.UnitModel.Unit.isAttack = false;
                    // 入力を無効状態設定
                    player.UnitModel.Unit.springInput.SetActiveInput(false);

                    // 軌道表示を非表示
                    RalvizoSingletonMonoBehaviour<BattleUIMainCanvas>.Instance.SetActiveUnitOrbit(false);
                }
                else
                {
                    //入力の操作復活
                    player.UnitModel.Unit.springInput.isIce = false;
                }

            }

            //自分のブロックのUIに変更
            if (player.Myself)
            {
                // Myself gates the UI, unlike the PhotonView.isMine check above, so the ice
                // indicator is shown only for the local player's own block.
                RalvizoSingletonMonoBehaviour<BattleUIMainCanvas>.Instance.SetAbnormalIce(isActive);
            }

            //状態異常の切替え
            player.UnitModel.StateByTrap.ChangeState(BattleTrapType.Ice, isActive);
        }
    }
}
